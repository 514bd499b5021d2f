using System.IO;

namespace GIS.CRC
{
    /// <summary>
    /// Reads Projections.cfg: one "EPSG code TAB name" per line.
    /// </summary>
    public static class NamedProjections
    {
        public static Projections Read(string path)
        {
            var result = new Projections();
            foreach (string line in File.ReadAllLines(path))
            {
                string[] strs = line.Split('\t');
                if (strs.Length == 2)
                    result.Add(strs[1], int.Parse(strs[0]));
            }
            return result;
        }
    }
}
