using System;
using System.Data;
using System.Windows.Forms;
using License;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWLibrary;
using Application = ZwSoft.ZwCAD.ApplicationServices.Application;

namespace ZWGIS
{
    /// <summary>
    /// The GIS tab in the palette set in Gis_Module._panel: a row with the data of each entity picked in
    /// the active drawing; an edited value is written to that entity by ShpEntityUpdate_cmd.
    /// </summary>
    public static class ShpPanel
    {
        private static DataGridView _grid;

        public static void Initialize(ILicense license)
        {
            _grid = new DataGridView();
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.CellEndEdit += OnCellEndEdit;
            Gis_Module._panel.Add("GIS", _grid);

            Application.DocumentManager.DocumentActivated += (s, e) => Join();
            Join();
        }

        /// <summary>
        /// Follows the pick set of the active drawing.
        /// </summary>
        private static void Join()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            doc.ImpliedSelectionChanged -= OnSelectionChanged;
            doc.ImpliedSelectionChanged += OnSelectionChanged;
        }

        private static void OnSelectionChanged(object sender, EventArgs e)
        {
            ShpEntities items = new ShpEntities();
            ObjectIdCollection ids = SSGet.GetActive();
            if (ids != null)
            {
                using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    items.AddRange(ShpEntities.Create(ids, tr));
                    tr.Commit();
                }
            }
            _grid.DataSource = items.Table;
        }

        private static void OnCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow row = _grid.Rows[e.RowIndex];
            ObjectIdCollection items = new ObjectIdCollection();
            items.Add((ObjectId)((DataRowView)row.DataBoundItem)[ShpEntities.IdColumn]);
            new ShpEntityUpdate_cmd(items, _grid.Columns[e.ColumnIndex].Name, Convert.ToString(row.Cells[e.ColumnIndex].Value)).Update();
        }
    }
}
