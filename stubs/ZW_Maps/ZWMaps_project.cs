// Stands in for BDOT500.ProjektMapy.ZWMaps_project, the map product's BDOT500 project settings.
namespace BDOT500.ProjektMapy
{
    /// <summary>BDOT500 map project settings.</summary>
    public static class ZWMaps_project
    {
        /// <summary>Loads the project settings from configsPath; the stand-in importer needs none.</summary>
        public static void Initialize(string configsPath) { }
    }
}
