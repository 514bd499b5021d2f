/*
 * Shows an error box with the localized "license expired" text and an OK button, and returns
 * nothing to the caller.
 */
using ZwSoft.ZwCAD.Runtime;
using System.Windows.Forms;

namespace ZWGeo
{
    class NoLicense
    {
        internal static void Run()
        {
            MessageBox.Show(ZWGeo_Txt.Get("IDS_ZWGeo_LicenseExpired"), "", MessageBoxButtons.OK, MessageBoxIcon.Error);             
            return;
        }
    }
}
