/*
 * Command SHP_DebugPrint flips the shared ShpDrawer debug-print flag on each call, so running it
 * twice restores the previous state.
 */
using ZWGIS;

namespace ZWGeo.Commands
{
    public class ZWGeo_SHP_Import_DebugPrint_cmd
    {
        [ZwSoft.ZwCAD.Runtime.CommandMethod("SHP_DebugPrint")]
        public static void SHP_DebugPrint()
        {
            ShpDrawer.DebugPrintIsDisabled = !ShpDrawer.DebugPrintIsDisabled;
        }

    }
}
