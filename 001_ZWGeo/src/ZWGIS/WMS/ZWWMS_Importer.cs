using System;
using System.Collections.Generic;
using GIS.Utils;
using WMS;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGIS
{
    namespace WMS
    {
        /// <summary>
        /// Downloads the requested WMS map into the path and inserts it into the drawing.
        /// </summary>
        public class ZWWMS_Importer
        {
            public ZWWMS_Importer(WMS_SelectedParams parameters, string path, List<int> imageSizes, GisImport_Log log) { }

            public ErrorStatus Initialize()
            {
                throw new NotImplementedException("[wms] ZWWMS_Importer.Initialize");
            }

            public void Evaluate()
            {
                throw new NotImplementedException("[wms] ZWWMS_Importer.Evaluate");
            }
        }
    }
}
