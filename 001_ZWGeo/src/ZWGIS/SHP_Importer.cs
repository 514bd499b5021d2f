using System;
using DotSpatial.Data;
using GIS.Shp;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZWGIS.SHP.Import;

namespace ZWGIS
{
    /// <summary>
    /// Draws a shapefile's features with their data.
    /// </summary>
    public class SHP_Importer
    {
        public SHP_Importer(string path, SHP_ImportLog log) { }

        public SHP_Import_options Options { get; set; }

        /// <summary>
        /// The entities drawn by Evaluate.
        /// </summary>
        public ObjectIdCollection Drawn { get; }

        public Shapefile sf { get; }

        public ErrorStatus Initialize()
        {
            throw new NotImplementedException("[gis] SHP_Importer.Initialize");
        }

        public void Evaluate()
        {
            throw new NotImplementedException("[gis] SHP_Importer.Evaluate");
        }
    }
}
