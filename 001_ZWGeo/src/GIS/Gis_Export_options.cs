namespace GIS
{
    /// <summary>
    /// Choices of the shapefile export dialog.
    /// </summary>
    public class Gis_Export_options
    {
        public enum SelectionMode { All, Selected }

        public Gis_Export_options()
        {
        }

        public Gis_Export_options(Gis_Export_options other)
        {
            SplitByLayers = other.SplitByLayers;
            Path = other.Path;
            Mode = other.Mode;
        }

        public bool SplitByLayers { get; set; }
        public string Path { get; set; }
        public SelectionMode Mode { get; set; }
    }
}
