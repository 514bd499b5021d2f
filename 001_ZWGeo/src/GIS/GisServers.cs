using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GIS
{
    /// <summary>
    /// Servers read from a list file (name TAB address per line), and the file in the configuration
    /// folder where each server's configuration (its capabilities) is kept, named in the
    /// configurations file (server name TAB file name per line).
    /// </summary>
    public abstract class GisServers
    {
        string _configurationDir;
        Dictionary<string, string> _configurations;

        protected GisServers(string serversCfgPath, string configurationsCfgPath, string configurationDir)
        {
            Path = serversCfgPath;
            Servers = read(serversCfgPath);
            _configurations = read(configurationsCfgPath);
            _configurationDir = configurationDir;
        }

        public string Path { get; }

        /// <summary>
        /// Server address by name, in file order.
        /// </summary>
        public Dictionary<string, string> Servers { get; }

        public List<string> ServersNames
        {
            get { return Servers.Keys.ToList(); }
        }

        /// <summary>
        /// The configuration file of a server; one the configurations file does not name is named
        /// after the server.
        /// </summary>
        public string ConfigurationPath(string serverName)
        {
            return _configurationDir + (_configurations.TryGetValue(serverName, out string file) ? file : serverName + ".xml");
        }

        static Dictionary<string, string> read(string path)
        {
            var result = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path))
            {
                string[] strs = line.Split('\t');
                if (strs.Length == 2)
                    result[strs[0]] = strs[1];
            }
            return result;
        }
    }
}
