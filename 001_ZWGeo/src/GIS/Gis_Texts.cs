using System;
using System.Reflection;
using System.Windows.Forms;
using ZWGeo;

namespace GIS
{
    /// <summary>
    /// Reads shared GIS strings from Gis_LP.dll, loaded once and shared through a static manager.
    /// </summary>
    class Gis_Texts : Library.ITextProvider
    {
        static System.Resources.ResourceManager resourceManager;
        public string get(string ID)
        {
            if (resourceManager == null)
            {
                initResources();
            }
            try
            {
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
                Assembly asmMe = Assembly.UnsafeLoadFrom(ZWGeoApp.Path() + "Gis_LP.dll");
                resourceManager = new System.Resources.ResourceManager("LP.Properties.Resources", asmMe);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Question);
            }
        }
    }
}
