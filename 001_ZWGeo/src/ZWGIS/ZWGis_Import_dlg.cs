using System;
using System.Windows.Forms;
using GIS;
using GIS.Shp;
using GIS.ViewModel;

namespace ZWGIS
{
    /// <summary>
    /// Shapefile import options dialog.
    /// </summary>
    public class ZWGis_Import_dlg : Form
    {
        public ZWGis_Import_dlg(Projections projections, string prjFilesPath, ILibrariesRepo libraries)
        {
            throw new NotImplementedException("[gis] ZWGis_Import_dlg");
        }

        public SHP_Import_options Options { get; set; }
    }
}
