using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Builds a query over one data table of the drawing.
    /// </summary>
    public class ZWGis_Select_dlg : Form
    {
        public ZWGis_Select_dlg(Transaction tr)
        {
            throw new NotImplementedException("[gis] ZWGis_Select_dlg");
        }

        public string SelectedTable { get; }

        public Dictionary<string, ShpEntities> ItemsByTable { get; }

        public string Query()
        {
            throw new NotImplementedException("[gis] ZWGis_Select_dlg.Query");
        }
    }
}
