// Stands in for BDOT500.poj.services.XML_Importer, the map product's BDOT500 GML importer. It handles no feature.
using System.IO;
using ZwSoft.ZwCAD.Runtime;

namespace BDOT500.poj.services
{
    /// <summary>Imports a BDOT500 GML file; the stand-in leaves every feature unhandled.</summary>
    public class XML_Importer
    {
        /// <summary>GML file with the features the importer did not draw.</summary>
        public string UnhandledFeaturesPath { get; private set; }

        /// <summary>Draws nothing: copies the whole input file to UnhandledFeaturesPath (a temp file) for the plug-in's own drawer.</summary>
        public ErrorStatus Execute(string path, bool flag)
        {
            UnhandledFeaturesPath = Path.GetTempFileName();
            File.Copy(path, UnhandledFeaturesPath, true);
            return ErrorStatus.OK;
        }
    }
}
