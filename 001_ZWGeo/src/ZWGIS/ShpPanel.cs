using System.Windows.Forms;
using License;

namespace ZWGIS
{
    /// <summary>
    /// Adds the GIS tab to the palette set in Gis_Module._panel.
    /// </summary>
    public static class ShpPanel
    {
        public static void Initialize(ILicense license)
        {
            Gis_Module._panel.Add("GIS", new UserControl());
        }
    }
}
