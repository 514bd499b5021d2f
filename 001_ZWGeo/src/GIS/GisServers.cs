using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GIS
{
    /// <summary>
    /// Servers read from a list file (name TAB address per line).
    /// </summary>
    public abstract class GisServers
    {
        protected GisServers(string serversCfgPath, string configurationsCfgPath, string configurationDir)
        {
            Path = serversCfgPath;
            Servers = read(serversCfgPath);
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
