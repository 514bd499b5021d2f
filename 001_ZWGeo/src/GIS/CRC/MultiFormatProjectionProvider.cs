using System.Collections.Generic;

namespace GIS.CRC
{
    /// <summary>
    /// Several projection sources, asked in order.
    /// </summary>
    public class MultiFormatProjectionProvider : IProjectionParser
    {
        public List<IProjectionParser> Parsers { get; } = new List<IProjectionParser>();
    }
}
