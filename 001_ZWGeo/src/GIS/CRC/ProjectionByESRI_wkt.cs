using System.IO;
using DotSpatial.Projections;

namespace GIS.CRC
{
    /// <summary>
    /// Reads the projection from the ESRI WKT file name + ".prj" in a folder.
    /// </summary>
    public class ProjectionByESRI_wkt : IProjectionParser
    {
        string _directory;

        public ProjectionByESRI_wkt(string directory)
        {
            _directory = directory;
        }

        public ProjectionInfo Parse(string name)
        {
            string path = Path.Combine(_directory, name + ".prj");
            if (!File.Exists(path))
                return null;
            return ProjectionInfo.FromEsriString(File.ReadAllText(path));
        }
    }
}
