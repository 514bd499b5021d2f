using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Library;

namespace ZWGIS
{
    /// <summary>
    /// Defines the drawing's data tables and their columns.
    /// </summary>
    public class ZwShp_TableCreator_dlg : Form
    {
        public ZwShp_TableCreator_dlg(ITextProvider texts)
        {
            throw new NotImplementedException("[gis] ZwShp_TableCreator_dlg");
        }

        public List<DataTable> Tables { get; set; }
    }
}
