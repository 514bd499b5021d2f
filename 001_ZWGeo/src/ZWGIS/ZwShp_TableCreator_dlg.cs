/*
 * A modal editor for a list of DataTable objects, which the caller puts in Tables before showing
 * it. On Load the table names fill tables_list in the same order as Tables, so a list index is
 * also a Tables index. Choosing a table fills columns_list from its columns, and choosing a column
 * copies its name, type and default into the edit fields. The add, change and remove buttons act
 * directly on the selected DataTable and then rebuild columns_list. The OK button runs save before
 * the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Library;

namespace ZWGIS
{
    /// <summary>
    /// Defines the drawing's data tables and their columns. The tables given in Tables are edited
    /// in place; OK writes them all into the drawing, Cancel writes nothing.
    /// </summary>
    public class ZwShp_TableCreator_dlg : Form
    {
        /// <summary>
        /// The types offered for a column, with the other types that the given tables use.
        /// </summary>
        private List<Type> types = new List<Type> { typeof(string), typeof(int), typeof(double) };

        private ITextProvider texts;
        private ListBox tables_list = new ListBox { Name = "tables_list", IntegralHeight = false };
        private TextBox tableName_edit = new TextBox { Name = "tableName_edit" };
        private ListBox columns_list = new ListBox { Name = "columns_list", IntegralHeight = false };
        private TextBox columnName_edit = new TextBox { Name = "columnName_edit" };
        /// <summary>
        /// DropDownList allows no typed text, and items are added in the order of types, so after
        /// Load its SelectedIndex is an index into types.
        /// </summary>
        private ComboBox columnType_list = new ComboBox { Name = "columnType_list", DropDownStyle = ComboBoxStyle.DropDownList };
        private TextBox columnDefault_edit = new TextBox { Name = "columnDefault_edit" };

        public ZwShp_TableCreator_dlg(ITextProvider texts)
        {
            this.texts = texts;
            Text = texts.get("IDS_TableCreator_Title");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(516, 356);

            add(new Label { Text = texts.get("IDS_TableCreator_Tables_label") }, 12, 12, 180);
            add(tables_list, 12, 32, 180, 216);
            add(tableName_edit, 12, 256, 180);
            add(button("addTable_button", "IDS_TableCreator_AddTable", addTable), 12, 284, 180);
            add(new Label { Text = texts.get("IDS_TableCreator_Columns_label") }, 204, 12, 300);
            add(columns_list, 204, 32, 300, 124);
            add(new Label { Text = texts.get("IDS_TableCreator_Name_label") }, 204, 170, 84);
            add(columnName_edit, 290, 167, 214);
            add(new Label { Text = texts.get("IDS_TableCreator_Type_label") }, 204, 198, 84);
            add(columnType_list, 290, 195, 214);
            add(new Label { Text = texts.get("IDS_TableCreator_Default_label") }, 204, 226, 84);
            add(columnDefault_edit, 290, 223, 214);
            add(button("addColumn_button", "IDS_TableCreator_AddColumn", addColumn), 290, 254, 68);
            add(button("changeColumn_button", "IDS_TableCreator_ChangeColumn", changeColumn), 363, 254, 68);
            add(button("removeColumn_button", "IDS_TableCreator_RemoveColumn", removeColumn), 436, 254, 68);
            Button ok = button("IDOK", "IDS_OK", save);
            // Clicking OK first runs save through its Click handler, then closes the dialog
            // because DialogResult is set.
            ok.DialogResult = DialogResult.OK;
            add(ok, 348, 320, 75);
            Button cancel = button("IDCANCEL", "IDS_Btn_Cancel", null);
            cancel.DialogResult = DialogResult.Cancel;
            add(cancel, 429, 320, 75);
            AcceptButton = ok;
            CancelButton = cancel;

            tables_list.SelectedIndexChanged += (s, e) => showColumns();
            columns_list.SelectedIndexChanged += (s, e) => showColumn();
            Load += (s, e) =>
            {
                // Tables must be set before the dialog is shown; its order becomes the order of
                // tables_list, which the table property relies on.
                foreach (DataTable t in Tables)
                {
                    tables_list.Items.Add(t.TableName);
                    // Types that the given tables use but that are not offered are appended, so
                    // those columns can still be shown and kept.
                    foreach (DataColumn c in t.Columns)
                        if (!types.Contains(c.DataType))
                            types.Add(c.DataType);
                }
                foreach (Type t in types)
                    columnType_list.Items.Add(typeText(t));
                // The first entry is string, so new columns default to text.
                columnType_list.SelectedIndex = 0;
                // Selecting the first table fires SelectedIndexChanged and shows its columns; with
                // no tables, both lists stay empty.
                if (tables_list.Items.Count > 0)
                    tables_list.SelectedIndex = 0;
            };
        }

        public List<DataTable> Tables { get; set; }

        private DataTable table
        {
            get { return tables_list.SelectedIndex < 0 ? null : Tables[tables_list.SelectedIndex]; }
        }

        private DataColumn column
        {
            // columns_list is built in the order of table.Columns, so the list index is a column
            // index.
            get { return table == null || columns_list.SelectedIndex < 0 ? null : table.Columns[columns_list.SelectedIndex]; }
        }

        private void add(Control c, int x, int y, int width, int height = 0)
        {
            // A height of 0 keeps the control's own height, such as a text box's single-line
            // height.
            c.SetBounds(x, y, width, height > 0 ? height : c.Height);
            Controls.Add(c);
        }

        private Button button(string name, string textId, Action onClick)
        {
            Button b = new Button { Name = name, Text = texts.get(textId), Height = 25 };
            if (onClick != null)
                b.Click += (s, e) => onClick();
            return b;
        }

        private string typeText(Type t)
        {
            // Looks up a text by the type's short name, for example IDS_TableCreator_Type_Int32
            // for int, and falls back to that short name when the provider returns null.
            return texts.get("IDS_TableCreator_Type_" + t.Name) ?? t.Name;
        }

        private void showColumns()
        {
            columns_list.Items.Clear();
            if (table == null)
                return;
            // Each entry reads name : type, with = default added when there is one, for example
            // Width : Double = 3.5; the invariant culture writes a point whatever the locale.
            foreach (DataColumn c in table.Columns)
                columns_list.Items.Add(c.ColumnName + " : " + typeText(c.DataType)
                    + (c.DefaultValue == DBNull.Value ? "" : " = " + Convert.ToString(c.DefaultValue, CultureInfo.InvariantCulture)));
        }

        private void showColumn()
        {
            if (column == null)
                return;
            columnName_edit.Text = column.ColumnName;
            // The column's type is found in types because Load added every type of the given
            // tables, and new columns take their type from that list.
            columnType_list.SelectedIndex = types.IndexOf(column.DataType);
            // A missing default is DBNull, which converts to an empty string, so the field is
            // cleared.
            columnDefault_edit.Text = Convert.ToString(column.DefaultValue, CultureInfo.InvariantCulture);
        }

        private void addTable()
        {
            string name = tableName_edit.Text.Trim();
            // Names are compared ignoring case, so Roads is refused when roads exists; an empty
            // name is refused without a message.
            if (name.Length == 0 || Tables.Exists(t => string.Equals(t.TableName, name, StringComparison.OrdinalIgnoreCase)))
                return;
            Tables.Add(new DataTable(name));
            // Tables and tables_list both grow at the end, which keeps their indexes equal;
            // selecting the new table shows its empty column list.
            tables_list.SelectedIndex = tables_list.Items.Add(name);
            tableName_edit.Text = "";
        }

        private void addColumn()
        {
            editColumn(null);
        }

        private void changeColumn()
        {
            if (column != null)
                editColumn(column);
        }

        /// <summary>
        /// Adds a column (c null) or renames and retypes c. An empty default is no default, and a
        /// decimal comma is a point, as in the query dialog; a default that does not convert to the
        /// type, or a name already taken, leaves the table as it was and is reported.
        /// </summary>
        private void editColumn(DataColumn c)
        {
            string name = columnName_edit.Text.Trim();
            // With no selected table or an empty name, the method returns silently.
            if (table == null || name.Length == 0)
                return;
            Type type = types[columnType_list.SelectedIndex];
            try
            {
                // The default is converted before the table is touched, so a bad value such as abc
                // for int throws here; for numbers, 3,5 becomes 3.5, while string defaults keep
                // their commas.
                object value = columnDefault_edit.Text.Length == 0 ? DBNull.Value
                    : Convert.ChangeType(type == typeof(string) ? columnDefault_edit.Text : columnDefault_edit.Text.Replace(',', '.'), type, CultureInfo.InvariantCulture);
                if (c == null)
                    c = table.Columns.Add(name, type);
                else
                {
                    c.ColumnName = name;
                    // The old default is cleared first because setting DataType converts a
                    // non-null default to the new type, which can fail, for example text moving to
                    // int.
                    c.DefaultValue = DBNull.Value;
                    c.DataType = type;
                }
                c.DefaultValue = value;
            }
            catch (Exception e)
            {
                // Shows the exception's own message under the dialog title; the edit fields keep
                // what the user typed.
                MessageBox.Show(e.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The column is looked up by name because a new column is appended and a changed one
            // keeps its place.
            int selected = table.Columns.IndexOf(name);
            showColumns();
            // Reselecting the column refills the edit fields from the column as stored.
            columns_list.SelectedIndex = selected;
        }

        private void removeColumn()
        {
            if (column == null)
                return;
            // The list is rebuilt with no selection, while the edit fields keep the removed
            // column's values.
            table.Columns.Remove(column);
            showColumns();
        }

        private void save()
        {
            // Every table in Tables is saved, whether it was changed or not.
            foreach (DataTable t in Tables)
                ShpTables.Save(t);
        }
    }
}
