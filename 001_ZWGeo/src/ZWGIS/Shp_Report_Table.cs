using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGIS
{
    /// <summary>
    /// Builds a drawing table of the items' data: the header row, a row of the column names, then
    /// one row per item with data. The text height is the scale times the height of the current
    /// view, so the table reads alike at any zoom.
    /// </summary>
    public class Shp_Report_Table
    {
        private ObjectIdCollection items;

        public Shp_Report_Table(ObjectIdCollection items)
        {
            this.items = items;
        }

        public List<string> FilteredColumns { get; set; }
        public string Header { get; set; }
        public Transaction Tr { get; set; }
        public Table Table { get; private set; }

        /// <summary>
        /// InvalidInput when the items hold no data, or no column is asked for.
        /// </summary>
        public ErrorStatus Draw(double scale)
        {
            List<ShpEntity> rows = ShpEntities.Create(items, Tr);
            if (rows.Count == 0 || FilteredColumns == null || FilteredColumns.Count == 0)
                return ErrorStatus.InvalidInput;

            double h = scale * Application.DocumentManager.MdiActiveDocument.Editor.GetCurrentView().Height;
            Table = new Table();
            Table.SetSize(rows.Count + 2, FilteredColumns.Count);
            set(0, 0, Header ?? "", h);
            for (int c = 0; c < FilteredColumns.Count; c++)
            {
                set(1, c, FilteredColumns[c], h);
                for (int r = 0; r < rows.Count; r++)
                {
                    object v;
                    rows[r].Data.TryGetValue(FilteredColumns[c], out v);
                    set(r + 2, c, Convert.ToString(v, CultureInfo.InvariantCulture), h);
                }
                // The header row spans the columns, so its text sets no width.
                int chars = Enumerable.Range(1, rows.Count + 1).Max(r => Table.Cells[r, c].TextString.Length);
                Table.Columns[c].Width = (0.7 * chars + 1) * h;
            }
            foreach (Row r in Table.Rows)
                r.Height = 2 * h;
            return ErrorStatus.OK;
        }

        private void set(int row, int column, string text, double height)
        {
            Table.Cells[row, column].TextString = text;
            Table.Cells[row, column].TextHeight = height;
        }
    }
}
