/*
 * Builds the QUATEZO tab and passes the user's actions outward. Edits and clicks in the select
 * column go to the modifier and selector delegates, which stay null until set from outside.
 * Settings edits are written to the current settings and the grid is repainted. A right-click
 * records a column that the context menu then hides.
 */
using System;
using System.Windows.Forms;

namespace QUATEZO
{
    /// <summary>
    /// The QUATEZO tab: a coordinates grid named "Grid"; edits go to modifier, the select button to selector.
    /// Below it the settings page; the grid's context menu hides the column right-clicked and shows hidden ones.
    /// After a sort the vertex rows go back under their polylines.
    /// </summary>
    public class QUATEZO_Paleta : UserControl
    {
        /// <summary>
        /// Set from outside after construction; while null, cell edits are dropped without error.
        /// </summary>
        public ModificatorPointer modifier;
        public EntitySelectorPointer selector;

        private DataGridView _grid;
        private QUATEZO_Properties_Grid _settings;
        private ContextMenuStrip _menu;
        /// <summary>
        /// Index of the last column right-clicked; it starts at 0, so hiding before any right-click
        /// hides the first column.
        /// </summary>
        private int _column;

        public QUATEZO_Paleta()
        {
            _grid = new DataGridView();
            _grid.Name = "Grid";
            _grid.Dock = DockStyle.Fill;
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _grid.InitColumns();
            _grid.CellFormatting += _grid.OnCellFormatting;
            _grid.SortCompare += _grid.NumericSorter;
            _grid.CellClick += OnCellClick;
            _grid.CellEndEdit += OnCellEndEdit;
            _grid.CellMouseDown += OnCellMouseDown;
            _grid.Sorted += (s, e) => _grid.ReorderPolylines();
            Controls.Add(_grid);

            _settings = new QUATEZO_Properties_Grid();
            _settings.Dock = DockStyle.Bottom;
            _settings.Height = 150;
            // The property grid edits a view over a copy, so changes reach the current settings
            // only through OnSettingsChanged.
            _settings.SelectedObject = new QUATEZO_Settings_View(new QUATEZO_Current_Settings().GetCopy());
            _settings.PropertyValueChanged += OnSettingsChanged;
            Controls.Add(_settings);

            _menu = new ContextMenuStrip();
            _menu.Items.Add(new ToolStripMenuItem(QUATEZO_Txt.Get("IDS_ColumnHide"), null, OnHideColumn, "IDS_ColumnHide"));
            _menu.Items.Add(new ToolStripMenuItem(QUATEZO_Txt.Get("IDS_ColumnShow")) { Name = "IDS_ColumnShow" });
            _grid.ContextMenuStrip = _menu;
        }

        /// <summary>
        /// Keeps the column layout when the panel is hidden.
        /// </summary>
        public void OnClose()
        {
            QUATEZO_ColumnState_mem.Save(_grid.Columns);
        }

        /// <summary>
        /// Saves the edited copy as the current settings; the grid shows its numbers with them.
        /// </summary>
        private void OnSettingsChanged(object sender, PropertyValueChangedEventArgs e)
        {
            new QUATEZO_Current_Settings().SetValues(((QUATEZO_Settings_View)_settings.SelectedObject).GetSettings());
            // Repainting raises CellFormatting again for the visible cells, so they show the new
            // precision and separator.
            _grid.Invalidate();
        }

        private void OnCellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Row-header cells have column index -1 and leave _column unchanged; a column header
            // has row -1 but still counts.
            if (e.Button == MouseButtons.Right && e.ColumnIndex >= 0)
                _column = e.ColumnIndex;
        }

        private void OnHideColumn(object sender, EventArgs e)
        {
            ToolStripButton button = new ToolStripButton();
            button.Click += OnShowColumn;
            _menu.Add(button, _grid.Columns[_column]);
            _grid.HideColumn(_column);
        }

        private void OnShowColumn(object sender, EventArgs e)
        {
            // The sender is a button added by OnHideColumn; its Text is the label that finds the
            // column again.
            ToolStripButton button = (ToolStripButton)sender;
            _grid.ShowColumnByLabel(button.Text);
            _menu.Remove(button);
        }

        private void OnCellClick(object sender, DataGridViewCellEventArgs e)
        {
            _grid.OnCellClick(sender, e);
            // The grid's own click handling runs for every click; header and row-header clicks,
            // with index -1, stop here.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            if (_grid.Columns[e.ColumnIndex].Name == QUATEZO_Grid.COLUMN_SELECT && selector != null)
                selector(_grid.GetHandle(e.RowIndex));
        }

        private void OnCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (modifier == null)
                return;
            var row = _grid.Rows[e.RowIndex];
            // A null cell value gives an empty string.
            string value = Convert.ToString(row.Cells[e.ColumnIndex].Value, new QUATEZO_CoordinatesFormat());
            modifier(row.Cells[QUATEZO_Grid.COLUMN_ID_NAME].Value.ToString(), _grid.Columns[e.ColumnIndex].Name, value);
        }
    }
}
