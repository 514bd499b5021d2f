/*
 * A modal picker for one table name. The caller fills Tables and may set SelectedTableName before
 * showing the dialog, and reads SelectedTableName after OK. The names go into a drop-down list on
 * Load, and the OK click copies the chosen item back.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ZWGIS
{
    /// <summary>
    /// Picks one of the drawing's data tables by name. The list shows Tables with
    /// SelectedTableName chosen; OK sets SelectedTableName to the chosen table.
    /// </summary>
    public class ZwShp_Table_Selector_dlg : Form
    {
        private ComboBox tables_list = new ComboBox { Name = "tables_list", DropDownStyle = ComboBoxStyle.DropDownList };

        public ZwShp_Table_Selector_dlg()
        {
            Text = ZWGis_Text.Get("IDS_TableSelector_Title");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(300, 96);

            Label label = new Label { Text = ZWGis_Text.Get("IDS_TableSelector_label") };
            label.SetBounds(12, 15, 70, label.Height);
            tables_list.SetBounds(84, 12, 204, tables_list.Height);
            Button ok = new Button { Name = "IDOK", Text = ZWGis_Text.Get("IDS_OK"), DialogResult = DialogResult.OK };
            ok.SetBounds(132, 60, 75, 25);
            Button cancel = new Button { Name = "IDCANCEL", Text = ZWGis_Text.Get("IDS_Btn_Cancel"), DialogResult = DialogResult.Cancel };
            cancel.SetBounds(213, 60, 75, 25);
            Controls.AddRange(new Control[] { label, tables_list, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;

            Load += (s, e) =>
            {
                tables_list.Items.AddRange(Tables.ToArray());
                // A name that is null or not in the list leaves nothing selected, so OK would then
                // set SelectedTableName to null.
                tables_list.SelectedItem = SelectedTableName;
            };
            // This runs before the form closes with DialogResult.OK; Cancel leaves
            // SelectedTableName as it was given.
            ok.Click += (s, e) => SelectedTableName = (string)tables_list.SelectedItem;
        }

        public List<string> Tables { get; set; }

        public string SelectedTableName { get; set; }
    }
}
