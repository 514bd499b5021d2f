using System.Collections.Generic;
using DotSpatial.Projections;

namespace GIS.CRC
{
    /// <summary>
    /// Asks its parsers in order and returns the first projection found.
    /// </summary>
    public class MultiFormatProjectionProvider : IProjectionParser
    {
        public List<IProjectionParser> Parsers { get; } = new List<IProjectionParser>();

        public ProjectionInfo Parse(string name)
        {
            foreach (IProjectionParser parser in Parsers)
            {
                ProjectionInfo result = parser.Parse(name);
                if (result != null)
                    return result;
            }
            return null;
        }
    }
}
