/*
 * Looks up localized strings by ID in resources from ZWGeoLP.dll, which sits beside the executing
 * assembly. The static ResourceManager is built on the first Get and reused afterwards. Failures
 * to load or look up a string are shown in a message box.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;
using System.Resources;

using System.Windows.Forms;

namespace QUATEZO
{
    class QUATEZO_Txt
    {
        static ResourceManager resourceManager;
        public static string Get(string ID)
        {
            QUATEZO_Txt text = new QUATEZO_Txt();
            return text.get(ID);
        }
        string get(string ID)
        {
            if (resourceManager == null)
            {
                initResources();
            }
            try
            {
                // GetString returns null for an unknown ID without throwing; the fallback text is
                // returned only after an exception.
                return resourceManager.GetString(ID);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Question);
            }
            return "failed to load resource" + ID;
        }
        void initResources()
        {
            try
            {
                // If loading fails, resourceManager stays null, so the next Get retries the load;
                // if that fails again, the lookup throws and falls through to the fallback text.
                Assembly assembly = Assembly.UnsafeLoadFrom(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\ZWGeoLP.dll");
                resourceManager = new ResourceManager("LP.Properties.Resources", assembly);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Question);
            }
        }
    }
}
