using System;
using System.Windows.Forms;
using DotSpatial.Projections;
using GIS;
using GIS.Dialog;
using GIS.Utils;
using Library;

namespace ZWGIS.WFS
{
    /// <summary>
    /// Picks a WFS server, layers and area, and imports the features.
    /// </summary>
    public class ZWWFS_Import_Form : Form
    {
        public ZWWFS_Import_Form(ITextProvider texts, GisServers servers, Projections projections, ProjectionInfo activeCrs, GisImport_Log log, Gis_Import_dlg_state state, string mapsPath, IWFSDrawer drawer, bool isPremium)
        {
            throw new NotImplementedException("[wms] ZWWFS_Import_Form");
        }

        /// <summary>
        /// The dialog's settings, passed in again on the next run.
        /// </summary>
        public Gis_Import_dlg_state State { get; }
    }
}
