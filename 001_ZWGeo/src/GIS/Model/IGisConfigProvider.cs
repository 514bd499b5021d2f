using GIS.Utils;

namespace GIS.Model
{
    /// <summary>
    /// Saves the configuration (capabilities) of a server to xmlPath.
    /// </summary>
    public interface IGisConfigProvider
    {
        void Get(string serverUrl, string xmlPath, ref GisImport_Log log);
    }
}
