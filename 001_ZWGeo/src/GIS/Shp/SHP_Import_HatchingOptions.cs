namespace GIS.Shp
{
    /// <summary>
    /// Hatching of imported polygons.
    /// </summary>
    public class SHP_Import_HatchingOptions
    {
        /// <summary>
        /// A predefined hatch pattern, such as SOLID.
        /// </summary>
        public string PatternName { get; set; }
    }
}
