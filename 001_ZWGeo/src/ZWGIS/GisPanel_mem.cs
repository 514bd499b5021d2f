namespace ZWGIS
{
    /// <summary>
    /// Forwards to the shared panel's disabled state.
    /// </summary>
    static class GisPanel_mem
    {
        public static void Enable()
        {
            ZWGeo.ZWGeo_Panel_mem.Enable();
        }
    }
}
