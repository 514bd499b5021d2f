namespace ZWGIS
{
    /// <summary>
    /// Draws shapefile features; its debug printing is off until SHP_DebugPrint turns it on.
    /// </summary>
    public static class ShpDrawer
    {
        public static bool DebugPrintIsDisabled { get; set; } = true;
    }
}
