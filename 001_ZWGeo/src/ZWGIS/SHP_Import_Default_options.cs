using GIS.Shp;

namespace ZWGIS
{
    /// <summary>
    /// Shapefile import options of the first Gis_Import run in a session.
    /// </summary>
    public class SHP_Import_Default_options : SHP_Import_options
    {
    }
}
