/*
 * Builds a query for DataTable.Select over one data table of the drawing. The constructor reads
 * every entity of the current space through the caller's transaction, which is used nowhere else,
 * and groups the resulting ShpEntities by table name. Choosing a table loads its visible columns
 * as fields and clears the query. The AND and OR buttons append a condition built from the field,
 * operator and value. After OK the caller reads SelectedTable, ItemsByTable and Query().
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Builds a query over one data table of the drawing: the tables are those of the entities with
    /// data in the current space; a condition (field, operator, value) is added to the query with AND
    /// or OR, and the query text may be edited. Text values are quoted, numbers written as they are;
    /// LIKE compares a number field as text.
    /// </summary>
    public class ZWGis_Select_dlg : Form
    {
        private ComboBox table = new ComboBox() { Name = "table", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(90, 12), Width = 250 };
        private ComboBox field = new ComboBox() { Name = "field", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(90, 42), Width = 120 };
        private ComboBox op = new ComboBox() { Name = "op", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(215, 42), Width = 55 };
        private TextBox value = new TextBox() { Name = "value", Location = new Point(275, 42), Width = 65 };
        private TextBox query = new TextBox() { Name = "query", Multiline = true, Location = new Point(8, 104), Size = new Size(332, 60) };
        /// <summary>
        /// The table of the chosen table's entities; it gives the column types used to decide the
        /// quoting. It stays null until a table is chosen.
        /// </summary>
        private DataTable fields;

        public ZWGis_Select_dlg(Transaction tr)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            ObjectIdCollection ids = new ObjectIdCollection();
            foreach (ObjectId id in (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForRead))
                ids.Add(id);
            ItemsByTable = new Dictionary<string, ShpEntities>();
            foreach (ShpEntity e in ShpEntities.Create(ids, tr))
            {
                // Entities of the same table are gathered into one ShpEntities per table name.
                if (!ItemsByTable.ContainsKey(e.Tablename))
                    ItemsByTable[e.Tablename] = new ShpEntities();
                ItemsByTable[e.Tablename].Add(e);
            }

            Text = ZWGis_Text.Get("IDS_Select_Title");
            ClientSize = new Size(348, 206);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            op.Items.AddRange(new object[] { "=", "<>", "<", "<=", ">", ">=", "LIKE" });
            op.SelectedIndex = 0;
            Button and = new Button() { Name = "and", Text = "AND", Location = new Point(184, 72) };
            Button or = new Button() { Name = "or", Text = "OR", Location = new Point(265, 72) };
            Button ok = new Button() { Text = ZWGis_Text.Get("IDS_OK"), DialogResult = DialogResult.OK, Location = new Point(184, 174) };
            Button cancel = new Button() { Text = ZWGis_Text.Get("IDS_Btn_Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(265, 174) };
            and.Click += (s, e) => add("AND");
            or.Click += (s, e) => add("OR");
            table.SelectedIndexChanged += (s, e) => tableChanged();
            Controls.AddRange(new Control[] {
                new Label() { Text = ZWGis_Text.Get("IDS_Select_Table_Label"), Location = new Point(8, 15), AutoSize = true }, table,
                new Label() { Text = ZWGis_Text.Get("IDS_Select_Condition_Label"), Location = new Point(8, 45), AutoSize = true }, field, op, value,
                and, or, query, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            table.Items.AddRange(ItemsByTable.Keys.ToArray());
            // Setting the index raises SelectedIndexChanged and so fills the fields. With no
            // tables, no field is listed and add returns at once.
            if (table.Items.Count > 0)
                table.SelectedIndex = 0;
        }

        /// <summary>
        /// Null when no table is chosen.
        /// </summary>
        public string SelectedTable { get { return table.SelectedItem as string; } }

        public Dictionary<string, ShpEntities> ItemsByTable { get; }

        public string Query()
        {
            // Returns the box as it stands, including any hand edits.
            return query.Text;
        }

        /// <summary>
        /// The fields are the columns of the table that the selector queries.
        /// </summary>
        private void tableChanged()
        {
            fields = ItemsByTable[SelectedTable].Table;
            field.Items.Clear();
            // Columns mapped as Hidden are left out of the field list.
            field.Items.AddRange(fields.Columns.Cast<DataColumn>().Where(c => c.ColumnMapping != MappingType.Hidden).Select(c => c.ColumnName).ToArray());
            if (field.Items.Count > 0)
                field.SelectedIndex = 0;
            // Conditions written for the previous table's fields would not apply to the new one.
            query.Text = "";
        }

        /// <summary>
        /// Appends the condition; the first one takes no conjunction.
        /// </summary>
        private void add(string conjunction)
        {
            if (field.SelectedItem == null)
                return;
            // Brackets let field names with spaces or symbols be used in the expression.
            string name = "[" + field.SelectedItem + "]";
            string v = value.Text;
            // Examples: a text field NAME with = and O'Brien gives [NAME] = 'O''Brien'. A number
            // field W with > and " 5,5 " gives [W] > 5.5. The same field with LIKE and 12% gives
            // Convert([W], 'System.String') LIKE '12%'.
            bool text = fields.Columns[(string)field.SelectedItem].DataType == typeof(string);
            if (!text && (string)op.SelectedItem == "LIKE")
                name = "Convert(" + name + ", 'System.String')";
            if (text || (string)op.SelectedItem == "LIKE")
                v = "'" + v.Replace("'", "''") + "'";
            else
                v = v.Trim().Replace(',', '.');
            string condition = name + " " + op.SelectedItem + " " + v;
            // The existing text is trimmed before joining, so an empty or blank box takes the
            // condition alone.
            query.Text = query.Text.Trim().Length == 0 ? condition : query.Text.Trim() + " " + conjunction + " " + condition;
        }
    }
}
