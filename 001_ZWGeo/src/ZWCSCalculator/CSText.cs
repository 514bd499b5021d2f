/*
 * Looks up user-facing text by ID. It first searches the resources of CSCalc_LP.dll, loaded from
 * the folder of the running assembly. For a missing or empty entry it falls back to Gis_Texts.
 * Both the resource manager and Gis_Texts are static, so the library is loaded once and shared by
 * every CSText instance, including the one created by the static Get.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using GIS;
using Library;

namespace ZWCSCalculator
{
    class CSText : ITextProvider
    {
        public static string Get(string ID) {
            CSText text = new CSText();
            return text.get(ID);
        }

        static private ResourceManager resourceManager = null;

        /// <summary>
        /// If loading the library failed, resourceManager stays null and initResources runs again
        /// on the next call. GetString then throws into the catch below, which shows the message
        /// and returns the ID with a failure prefix.
        /// </summary>
        public string get(string ID) {
            if (resourceManager == null) { initResources(); }
            try {
                string value = resourceManager.GetString(ID);
                if (String.IsNullOrEmpty(value)) {
                    return gis_Texts.get(ID);
                }

                return value;
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Question);
            }

            return "failed to load resource" + ID;
        }

        static private Gis_Texts gis_Texts = new Gis_Texts();

        private void initResources() {
            try {
                Assembly
                    dll = Assembly.UnsafeLoadFrom(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\CSCalc_LP.dll");
                resourceManager = new ResourceManager("LP.Properties.Resources", dll);
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Question);
            }
        }
    }
}
