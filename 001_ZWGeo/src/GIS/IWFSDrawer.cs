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
        string Path { get; set; }
        GisImport_Log log { get; set; }
        bool Inverted { get; set; }
        void Draw();
    }
}
