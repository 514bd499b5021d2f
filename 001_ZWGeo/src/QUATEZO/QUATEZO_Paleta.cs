using System;
using System.Windows.Forms;

namespace QUATEZO
{
    /// <summary>
    /// The QUATEZO tab: a coordinates grid named "Grid"; edits go to handle, the select button to selector.
    /// </summary>
    public class QUATEZO_Paleta : UserControl
    {
        public ModificatorPointer handle;
        public EntitySelectorPointer selector;

        private DataGridView _grid;

        public QUATEZO_Paleta()
        {
            _grid = new DataGridView();
            _grid.Name = "Grid";
            _grid.Dock = DockStyle.Fill;
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _grid.InitColumns();
            _grid.CellFormatting += _grid.OnCellFormating;
            _grid.SortCompare += _grid.NumericSorter;
            _grid.CellClick += OnCellClick;
            _grid.CellEndEdit += OnCellEndEdit;
            Controls.Add(_grid);
        }

        /// <summary>
        /// Keeps the column layout when the panel is hidden.
        /// </summary>
        public void OnClose()
        {
            QUATEZO_ColumnState_mem.Save(_grid.Columns);
        }

        private void OnCellClick(object sender, DataGridViewCellEventArgs e)
        {
            _grid.OnCellClick(sender, e);
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            if (_grid.Columns[e.ColumnIndex].Name == QUATEZO_Grid.COLUMN_SELECT && selector != null)
                selector(_grid.GetHandle(e.RowIndex));
        }

        private void OnCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (handle == null)
                return;
            var row = _grid.Rows[e.RowIndex];
            string value = Convert.ToString(row.Cells[e.ColumnIndex].Value, new QUATEZO_CoordinatesFormat());
            handle(row.Cells[QUATEZO_Grid.COLUMN_ID_NAME].Value.ToString(), _grid.Columns[e.ColumnIndex].Name, value);
        }
    }
}
