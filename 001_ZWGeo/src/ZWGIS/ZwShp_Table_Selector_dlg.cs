using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZWGIS
{
    /// <summary>
    /// Picks one of the drawing's data tables by name.
    /// </summary>
    public class ZwShp_Table_Selector_dlg : Form
    {
        public ZwShp_Table_Selector_dlg()
        {
            throw new NotImplementedException("[gis] ZwShp_Table_Selector_dlg");
        }

        public List<string> Tables { get; set; }

        public string SelectedTableName { get; set; }
    }
}
