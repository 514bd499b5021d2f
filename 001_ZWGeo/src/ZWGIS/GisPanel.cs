namespace ZWGIS
{
    /// <summary>
    /// The GIS tabs live in the shared ZWGeo panel, so opening them opens that panel.
    /// </summary>
    static class GisPanel
    {
        public static void Initialize()
        {
            ZWGeo.ZWGeo_Panel.Initialize();
        }
    }
}
