using ZwSoft.ZwCAD.Windows;
using ZWLibrary;

namespace ZWGIS
{
    /// <summary>
    /// The GIS module; its tabs go into the shared palette kept in _panel.
    /// </summary>
    public static class Gis_Module
    {
        public static PaletteSet _panel;

        public static void OnInitialize()
        {
            log.Print("Gis_Module OnInitialize");
        }

        private static IZWLogger log = new Gis_Debug_Logger();
    }
}
