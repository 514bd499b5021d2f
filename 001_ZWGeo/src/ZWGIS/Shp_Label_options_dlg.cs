using System;
using System.Windows.Forms;
using GIS;

namespace ZWGIS
{
    /// <summary>
    /// Label options dialog.
    /// </summary>
    public class Shp_Label_options_dlg : Form
    {
        public Shp_Label_options_dlg()
        {
            throw new NotImplementedException("[gis] Shp_Label_options_dlg");
        }

        public Label_options Options { get; set; }
    }
}
