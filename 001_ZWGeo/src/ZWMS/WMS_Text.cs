/*
 * Looks up localized strings by ID from resources in WMS_LP.dll beside the executing assembly,
 * loading the ResourceManager once into a static field shared by all calls.
 */
using System;
using System.Text;

namespace ZWMS
{
    class WMS_Text
    {
        private static System.Resources.ResourceManager resourceManager = null;

        internal static string Get(string ID)
        {
            WMS_Text rsrc = new WMS_Text();
            return rsrc.get(ID);
        }

        private string get(string ID)
        {
            if (resourceManager == null)
            {
                // If loading failed, resourceManager stays null and the next Get tries again.
                initResources();
            }
            try
            {
                // A key that is absent gives null. An exception, such as when loading failed,
                // shows a message box, and the fallback text below is returned.
                return resourceManager.GetString(ID);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Question);
            }
            return "failed to load resource" + ID;
        }

        private void initResources()
        {
            try
            {
                System.Reflection.Assembly assembly = System.Reflection.Assembly.UnsafeLoadFrom(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\WMS_LP.dll");
                resourceManager = new System.Resources.ResourceManager("LP.Properties.Resources", assembly);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Question);
            }
        }
    }
}
