using System;
using GIS;
using GIS.Utils;

namespace ZWGIS
{
    /// <summary>
    /// Draws the features of a GML file through a WFS drawer.
    /// </summary>
    public class GML_Importer
    {
        public GML_Importer(bool withData, ref GisImport_Log log, bool flag, IWFSDrawer drawer) { }

        public bool Inverted { get; set; }

        public void Evaluate(string path)
        {
            throw new NotImplementedException("[gis] GML_Importer.Evaluate");
        }
    }
}
