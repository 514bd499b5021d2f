/*
 * Looks up localized strings in the resources of ZWGeoLP.dll. The assembly is loaded from the
 * application path, on the first lookup, into one ResourceManager shared by all instances.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ZWLibrary;

namespace ZWGeo
{
    class ZWGeo_Txt : Library.ITextProvider
    {
        static System.Resources.ResourceManager resourceManager;
        public static string Get(string ID)
        {
            ZWGeo_Txt txt = new ZWGeo_Txt();
            return txt.get(ID);
        }

        public string get(string ID)
        {
            if (resourceManager == null)
            {
                initResources();
            }
            try
            {
                // If loading failed, resourceManager stays null and this throws. The message is
                // shown, the fallback text is returned and loading is tried again on the next
                // call. An unknown ID returns null, not the fallback.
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
                Assembly asmMe = Assembly.UnsafeLoadFrom(ZWGeoApp.Path() + "ZWGeoLP.dll");
                resourceManager = new System.Resources.ResourceManager("LP.Properties.Resources", asmMe);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Question);
            }
        }
    }
}
