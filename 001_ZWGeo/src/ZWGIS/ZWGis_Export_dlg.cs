using System;
using System.Drawing;
using System.Windows.Forms;
using GIS;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Export options dialog: file, projection, layers and which entities to export.
    /// </summary>
    public class ZWGis_Export_dlg : Form
    {
        public ZWGis_Export_dlg(Gis_Export_options options, Projections projections, Icon icon)
        {
            throw new NotImplementedException("[gis] ZWGis_Export_dlg");
        }

        public Gis_Export_options Options { get; }

        public ObjectIdCollection Selected { get; set; }

        /// <summary>
        /// Selection by a query over the data.
        /// </summary>
        protected virtual void selectByAdvanced()
        {
            throw new NotImplementedException("[gis] ZWGis_Export_dlg.selectByAdvanced");
        }
    }
}
