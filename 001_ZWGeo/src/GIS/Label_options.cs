using System.Collections.Generic;

namespace GIS
{
    /// <summary>
    /// Label style and the attribute names that labels can show.
    /// </summary>
    public class Label_options
    {
        public string StyleName { get; set; }
        public List<string> Attributes { get; set; }
    }
}
