using System;
using GIS;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGIS
{
    /// <summary>
    /// Writes entities and their data to the shapefile named in the options.
    /// </summary>
    public class ZWSHP_Exporter
    {
        public ZWSHP_Exporter(ObjectIdCollection ids, Gis_Export_options options, Transaction tr) { }

        public ErrorStatus Run()
        {
            throw new NotImplementedException("[gis] ZWSHP_Exporter.Run");
        }
    }
}
