using System;
using System.Collections.Generic;
using GIS.Utils;

namespace ZWGeoGis
{
    /// <summary>
    /// Downloads the answer to Request and inserts it into the drawing.
    /// </summary>
    public class WMS_Importer
    {
        public WMS_Importer(List<int> imageSizes, GisImport_Log log)
        {
        }

        public WFS_Request_Fixed Request { get; set; }

        public void Evaluate()
        {
            throw new NotImplementedException("[wms] WMS_Importer.Evaluate: download and insert");
        }
    }
}
