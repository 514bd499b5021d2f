/*
 * Shows a warning box with the localized "license expiring" text and an OK button.
 */
using System.Windows.Forms;

namespace ZWGeo
{
    class ExpiringLicense
    {
        internal static void Run()
        {
            MessageBox.Show(ZWGeo_Txt.Get("IDS_ZWGeo_LicenseExpiring"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
