using GIS;
using GIS.CRC;

namespace WFS
{
    /// <summary>
    /// WFS servers of WFSServers.cfg, with the parser for the projections they name.
    /// </summary>
    public class WFSServers : GisServers
    {
        public WFSServers(string serversCfgPath, string configurationsCfgPath, string configurationDir, IProjectionParser projections)
            : base(serversCfgPath, configurationsCfgPath, configurationDir)
        {
        }
    }
}
