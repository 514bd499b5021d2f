using System.Windows.Forms;

namespace ZWGIS
{
    /// <summary>
    /// Adds the GML tab to the palette set in Gis_Module._panel.
    /// </summary>
    public static class GmlPanel
    {
        public static void Initialize()
        {
            Gis_Module._panel.Add("GML", new UserControl());
        }
    }
}
