/*
 * Enables WMS_Panel_mem, then creates a WMS_Panel and starts it.
 */
namespace ZWMS
{
    class WMS_Panel_cmd
    {
        public static void Run()
        {
            WMS_Panel_mem.Enable();
            WMS_Panel panel = new WMS_Panel();

            panel.Start();
        }
    }
}
