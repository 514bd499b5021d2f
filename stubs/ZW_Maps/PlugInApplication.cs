// Stands in for ZW_Maps.PlugInApplication, the entry of the maker's separate map product: its folders, licence and help.
namespace ZW_Maps
{
    /// <summary>Folders of the map product; licence and help are handed over by the plug-in.</summary>
    public static class PlugInApplication
    {
        /// <summary>Folder of the map product, as given to SetAppPath.</summary>
        public static string ZWMapsPath { get; private set; }

        public static void SetAppPath(string path) { ZWMapsPath = path; }

        /// <summary>Takes the plug-in's licence (object: its type lives in ZWGeo.dll); the stand-in has no feature to license.</summary>
        public static void SetLicense(object license) { }

        /// <summary>Takes the plug-in's HelpFactory (object: its type lives in ZWGeo.dll); the stand-in shows no help.</summary>
        public static void SetHelp(object help) { }

        /// <summary>Data folders under ZWMapsPath.</summary>
        public static class Appdata
        {
            public static string ConfigsPath => ZWMapsPath + "Configs\\";
        }
    }
}
