/*
 * Forwards the WMS panel's disabled state and its enable and disable calls to the shared ZWGeo
 * panel state.
 */
namespace ZWMS
{
    public class WMS_Panel_mem
    {
        public static bool IsDisabled
        {
            get { return ZWGeo.ZWGeo_Panel_mem.IsDisabled; }
        }

        internal static void Disable()
        {
            ZWGeo.ZWGeo_Panel_mem.Disable();
        }

        internal static void Enable()
        {
            ZWGeo.ZWGeo_Panel_mem.Enable();
        }
    }
}
