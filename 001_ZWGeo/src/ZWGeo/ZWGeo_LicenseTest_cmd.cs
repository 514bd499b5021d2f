/*
 * Adds the ZWGEO:LicenseInfo command. It prints whether the license is active and then the license
 * object's type name, not the summary text from ToString.
 */
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.EditorInput;
using System.Windows.Forms;
using ZWLibrary;
using UserPC;
using License;

namespace ZWGeo
{
    public class ZWGeo_LicenseTest_cmd
    {
        [CommandMethod("ZWGEO:LicenseInfo")]
        public static void Run()
        {
            ZWGeo_License lic = new ZWGeo_License();
            ZWPrinter.Print(lic.IsActive());
            ZWPrinter.Print(lic.GetType().ToString());
        }



    }

}
