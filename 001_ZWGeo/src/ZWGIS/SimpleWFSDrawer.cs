using System;
using GIS;
using GIS.Utils;
using GML;

namespace ZWGIS
{
    /// <summary>
    /// Draws the features read by the GML reader as plain geometry.
    /// </summary>
    public class SimpleWFSDrawer : IWFSDrawer
    {
        public GMLReader reader { get; set; }
        public string Path { get; set; }
        public GisImport_Log log { get; set; }
        public bool Inverted { get; set; }

        public void Draw()
        {
            throw new NotImplementedException("[gis] SimpleWFSDrawer.Draw");
        }
    }
}
