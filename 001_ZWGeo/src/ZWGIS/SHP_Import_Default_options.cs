using GIS;
using GIS.Shp;

namespace ZWGIS
{
    /// <summary>
    /// Shapefile import options of the first Gis_Import run in a session: all into layer SHP,
    /// projection from the file's .prj, no labels, solid hatches when fill is turned on.
    /// </summary>
    public class SHP_Import_Default_options : SHP_Import_options
    {
        public SHP_Import_Default_options()
        {
            ProjectionFromPrj = true;
            LayerOptions.Mode = SHP_Import_LayerOptions.LayeringMode.IntoOne;
            LayerOptions.Layer = "SHP";
            LayerOptions.RandomColors = true;
            Labeling.StyleName = "Standard";
            Hatching.PatternName = "SOLID";
        }
    }
}
