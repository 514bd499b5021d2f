using GIS.Utils;
using GML;

namespace GIS
{
    /// <summary>
    /// Draws the features of a GML file read by reader.
    /// </summary>
    public interface IWFSDrawer
    {
        GMLReader reader { get; set; }

        /// <summary>
        /// The GML file the features come from.
        /// </summary>
        string Path { get; set; }

        GisImport_Log log { get; set; }

        /// <summary>
        /// True when the file gives the coordinates as y, x.
        /// </summary>
        bool Inverted { get; set; }

        void Draw();
    }
}
