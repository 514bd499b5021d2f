/*
 * Command that, once the base initialization succeeds, enables the WMS panel memory and then
 * initializes the panel; on any other status it does nothing.
 */
using System.Windows.Forms;
using WMS;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZWGeo;
using ZWLibrary;
using ZWMS;

namespace ZWGeo
{
    class WMS_Panel_cmd : ZWGeo_cmd
    {
        private const string commandName = "WMS";
        public override string cmdname() { return commandName; }

        [CommandMethod(commandName)]
        public static void Run()
        {
            if (new WMS_Panel_cmd().Init() != ErrorStatus.OK)
                return;

            WMS_Panel_mem.Enable();
            ZWGeo_Panel.Initialize();
        }
    }
}
