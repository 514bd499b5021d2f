/*
 * Serves localized UI strings from the resource assembly ZWGis_LP.dll in the application folder.
 * The first lookup loads that assembly into a static resource manager shared by all calls. A load
 * failure is shown in a message box and leaves the manager null, so the next call tries the load
 * again.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using ZWGeo;

namespace ZWGIS
{
    /// <summary>
    /// Reads GIS UI strings from ZWGis_LP.dll, loaded once and shared through a static manager.
    /// </summary>
    class ZWGis_Text : Library.ITextProvider
    {
        static System.Resources.ResourceManager resourceManager;
        public static string Get(string ID)
        {
            ZWGis_Text txt = new ZWGis_Text();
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
                // A missing ID returns null, not the fallback text. A manager that failed to load
                // throws here and leads to the message box below.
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
                Assembly asmMe = Assembly.UnsafeLoadFrom(ZWGeoApp.Path() + "ZWGis_LP.dll");
                resourceManager = new System.Resources.ResourceManager("LP.Properties.Resources", asmMe);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Question);
            }
        }
    }
}
