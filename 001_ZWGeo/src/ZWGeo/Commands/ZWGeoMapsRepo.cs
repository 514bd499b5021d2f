/*
 * Maps library names to folders. Only "BDOT10k" is registered, pointing at the "BDOT 10k"
 * subfolder of the maps path, and the SHP import command reads that key.
 */
using GIS.ViewModel;
using System.Collections.Generic;
using ZW_Maps;

namespace ZWGeo.Commands
{
    public class ZWGeoMapsRepo : ILibrariesRepo
    {
        public Dictionary<string, string> Maps { get; set; }

        public ZWGeoMapsRepo()
        {
            Maps = new Dictionary<string, string>();

            Maps["BDOT10k"] = PlugInApplication.ZWMapsPath + @"BDOT 10k\";
        }
    }
}
