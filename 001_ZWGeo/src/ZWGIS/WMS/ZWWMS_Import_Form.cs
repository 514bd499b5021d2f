using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DotSpatial.Projections;
using GIS;
using GIS.Dialog;
using GIS.Utils;
using Library;

namespace ZWGIS
{
    namespace WMS
    {
        /// <summary>
        /// Picks a WMS server, layers, image size and area, and imports the map.
        /// </summary>
        public class ZWWMS_Import_Form : Form
        {
            public ZWWMS_Import_Form(ITextProvider texts, GisServers servers, string mapsPath, Projections projections, ProjectionInfo activeCrs, List<int> imageSizes, GisImport_Log log, Gis_Import_dlg_state state)
            {
                throw new NotImplementedException("[wms] ZWWMS_Import_Form");
            }

            /// <summary>
            /// The dialog's settings, passed in again on the next run.
            /// </summary>
            public Gis_Import_dlg_state State { get; }
        }
    }
}
