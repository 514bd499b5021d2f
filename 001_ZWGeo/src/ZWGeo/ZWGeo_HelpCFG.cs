/*
 * Maps names to help topics read from the tab-separated file help.cfg in the assembly folder. The
 * table is static and loaded only the first time an instance is made. If reading fails, the error
 * is printed and the table stays empty for the rest of the process. Get returns an empty string
 * for any unknown name.
 */
using System;
using System.Collections;
using System.IO;
using ZWLibrary;

namespace ZWGeo
{
    public class ZWGeo_HelpCFG
    {
        static Hashtable _cfg;

        internal ZWGeo_HelpCFG()
        {
            if (_cfg == null)
            {
                _cfg = new Hashtable();
                load();
            }
        }

        protected void load()
        {
            try
            {
                string[] lines = File.ReadAllLines(path());
                foreach (string line in lines)
                {
                    string[] strs = line.Split('\t');
                    // Only lines with exactly one tab count; a repeated key takes the later line's
                    // topic.
                    if (strs.Length == 2)
                        _cfg[strs[0]] = strs[1];
                }
            }
            catch (Exception ex)
            {

                ZWPrinter.Print(ex.Message);
            }
        }

        private string path()
        {
            return ZWGeoApp.Path() + "help.cfg";
        }

        public static string Get(string cfgname)
        {
            new ZWGeo_HelpCFG();

            if (_cfg == null)
                return "";
            object result = _cfg[cfgname];
            if (result == null)
                return "";
            return result.ToString();

        }
    }

}
