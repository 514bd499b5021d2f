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
            EPSG = other.EPSG;
        }

        public bool SplitByLayers { get; set; }
        public string Path { get; set; }
        public SelectionMode Mode { get; set; }

        /// <summary>
        /// EPSG code of the projection written to the .prj file; 0 writes none.
        /// </summary>
        public int EPSG { get; set; }
    }
}
