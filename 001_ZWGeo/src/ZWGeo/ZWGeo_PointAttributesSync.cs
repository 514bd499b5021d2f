namespace ZWGeo
{
    /// <summary>
    /// Point attribute synchronisation; nothing in the plug-in asks it to sync yet.
    /// </summary>
    static class ZWGeo_PointAttributesSync
    {
        public static void Initialize()
        {
        }
    }
}
