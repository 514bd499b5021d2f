/*
 * Registers a command that shows the modal version dialog with the ZWGis text provider and title,
 * and disposes the dialog once it closes.
 */
using ZWGIS;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGeo.Vernum
{
    class Vernum_cmd : ZWGeo_cmd
    {
        [CommandMethod("ZWGeo:Vernum")]
        public static void Vernum()
        {
            using (var ver = new Vernum_dlg(new ZWGis_Text(), "ZWGeo"))
            {
                ver.ShowDialog();
            }
        }

        public override string cmdname() => "ZWGeo:Vernum";
    }
}
