/*
 * Passes the three configuration paths to GisServers unchanged; unlike WFSServers, it takes no
 * projection parser.
 */
using GIS;

namespace WMS
{
    /// <summary>
    /// WMS servers of WMSServers.cfg.
    /// </summary>
    public class WMSServers : GisServers
    {
        public WMSServers(string serversCfgPath, string configurationsCfgPath, string configurationDir)
            : base(serversCfgPath, configurationsCfgPath, configurationDir)
        {
        }
    }
}
