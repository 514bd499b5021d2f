using System;
using System.Collections.Generic;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGIS
{
    /// <summary>
    /// Builds a drawing table of the items' data.
    /// </summary>
    public class Shp_Report_Table
    {
        public Shp_Report_Table(ObjectIdCollection items) { }

        public List<string> FilteredColumns { get; set; }
        public string Header { get; set; }
        public Transaction Tr { get; set; }
        public Table Table { get; }

        /// <summary>
        /// InvalidInput when the items hold no data.
        /// </summary>
        public ErrorStatus Draw(double scale)
        {
            throw new NotImplementedException("[gis] Shp_Report_Table.Draw");
        }
    }
}
