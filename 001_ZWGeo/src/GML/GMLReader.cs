using System;

namespace GML
{
    /// <summary>
    /// Reads the features of a GML file.
    /// </summary>
    public class GMLReader
    {
        public void Read(string path)
        {
            throw new NotImplementedException("[gis] GMLReader.Read: GML feature reader");
        }
    }
}
