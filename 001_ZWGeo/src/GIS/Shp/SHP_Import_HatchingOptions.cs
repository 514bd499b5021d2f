namespace GIS.Shp
{
    /// <summary>
    /// Hatching of imported polygons.
    /// </summary>
    public class SHP_Import_HatchingOptions
    {
    }
}
