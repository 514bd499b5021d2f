/*
 * Gives the application name, version and the file locations built from them. Path returns the
 * folder of the running assembly with a trailing backslash. The projection, PRJ and map library
 * paths are appended to it. AppData points to a folder named after the application and version
 * under the user's roaming application data.
 */
using System;
using System.Reflection;

namespace ZWGeo
{
    public class ZWGeoApp
    {
        public static string ApplicationName
        {
            get { return "ZWGeo"; }
        }

        public static string Version
        {
            get { return "2026"; }
        }

        public static string AppData
        {

            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Kestrelsoft\\" + ApplicationName + "\\" + Version;
            }
        }


        public static string NamedProjectionsPath
        {
            get { return Path() + "Configuration\\Projections.cfg"; }
        }

        public static string PrjFilesPath
        {
            get { return Path() + "Projections"; }
        }

        public static string LibrariesPath
        {
            get { return Path() + "ZWMaps\\"; }
        }


        internal static string Path()
        {
            return System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\";
        }

    }
}
