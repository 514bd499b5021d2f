/*
 * Builds a fixed-size export options form in code, fills it from the passed options and the
 * drawing's active coordinate system, and copies the controls back into that same options object
 * when OK is clicked. The entities to export are held in Selected, not in the options. Selected
 * starts as the selection made before the command and can be replaced by picking, or by
 * selectByAdvanced in a subclass. showSelected keeps the Selected radio's count in step with it.
 * OK stays disabled while the path is blank.
 */
using System.Drawing;
using System.Windows.Forms;
using DotSpatial.Projections;
using GIS;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Export options dialog: file, projection, layers and which entities to export.
    /// The caller's options are edited in place when OK is pressed.
    /// </summary>
    public class ZWGis_Export_dlg : Form
    {
        /// <summary>
        /// Maps the listed projection names to their codes, both when choosing the initial item and
        /// when saving.
        /// </summary>
        private Projections _projections;
        private TextBox path_edit = new TextBox { Location = new Point(12, 28), Width = 330 };
        private Button browse_btn = new Button { Location = new Point(348, 26), Width = 32, Text = "..." };
        private ComboBox projection_list = new ComboBox { Location = new Point(12, 76), Width = 368, DropDownStyle = ComboBoxStyle.DropDownList };
        private RadioButton all_radio = new RadioButton { Location = new Point(10, 20), Width = 350 };
        private RadioButton selected_radio = new RadioButton { Location = new Point(10, 44), Width = 350 };
        private Button pick_btn = new Button { Location = new Point(28, 70), Width = 150 };
        private Button advanced_btn = new Button { Location = new Point(184, 70), Width = 170 };
        private CheckBox layers_check = new CheckBox { Location = new Point(12, 218), Width = 368 };
        private Button ok_btn = new Button { Location = new Point(224, 250), Width = 75, Text = ZWGis_Text.Get("IDS_OK"), DialogResult = DialogResult.OK };
        private Button cancel_btn = new Button { Location = new Point(305, 250), Width = 75, DialogResult = DialogResult.Cancel };

        public ZWGis_Export_dlg(Gis_Export_options options, Projections projections, Icon icon)
        {
            Options = options;
            _projections = projections;
            // The entities picked before the command are the selection until another is made.
            Selected = SSGet.GetActive() ?? new ObjectIdCollection();

            Text = ZWGis_Text.Get("IDS_Export_Title");
            Icon = icon;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(392, 286);
            AcceptButton = ok_btn;
            CancelButton = cancel_btn;

            GroupBox entities_group = new GroupBox { Location = new Point(12, 108), Size = new Size(368, 102), Text = ZWGis_Text.Get("IDS_Export_Entities_group") };
            entities_group.Controls.AddRange(new Control[] { all_radio, selected_radio, pick_btn, advanced_btn });
            Controls.AddRange(new Control[] {
                new Label { Location = new Point(12, 10), AutoSize = true, Text = ZWGis_Text.Get("IDS_Export_File_label") }, path_edit, browse_btn,
                new Label { Location = new Point(12, 58), AutoSize = true, Text = ZWGis_Text.Get("IDS_Export_Projection_label") }, projection_list,
                entities_group, layers_check, ok_btn, cancel_btn });

            all_radio.Text = ZWGis_Text.Get("IDS_Export_All_radio");
            pick_btn.Text = ZWGis_Text.Get("IDS_Export_Pick_button");
            advanced_btn.Text = ZWGis_Text.Get("IDS_Export_Advanced_button");
            layers_check.Text = ZWGis_Text.Get("IDS_Export_SplitByLayers_check");
            cancel_btn.Text = ZWGis_Text.Get("IDS_Btn_Cancel");

            path_edit.Text = options.Path;
            projection_list.Items.AddRange(projections.Names.ToArray());
            // The drawing's active system when it is listed, else the first.
            ProjectionInfo active = ZW_CRS.ActiveCRS.CRS;
            // FindIndex gives -1 when no name matches or no active system is set, and Max turns
            // that into the first item; e.g. a match on the second name gives index 1, no match
            // gives 0.
            if (projection_list.Items.Count > 0)
                projection_list.SelectedIndex = System.Math.Max(0, projections.Names.FindIndex(n => active != null && projections.Code(n) == active.AuthorityCode));
            all_radio.Checked = options.Mode == Gis_Export_options.SelectionMode.All;
            // Any mode other than All shows as the Selected radio.
            selected_radio.Checked = !all_radio.Checked;
            layers_check.Checked = options.SplitByLayers;
            // Passing false writes the count into the label without forcing the Selected radio on,
            // so the saved mode is kept.
            showSelected(false);

            // The handler is attached after the path was filled, so the next line sets the initial
            // state by hand.
            path_edit.TextChanged += (s, e) => ok_btn.Enabled = path_edit.Text.Trim().Length > 0;
            ok_btn.Enabled = path_edit.Text.Trim().Length > 0;
            browse_btn.Click += (s, e) => browse();
            // A cancelled pick returns null and the previous selection is kept, but the Selected
            // radio is still switched on.
            pick_btn.Click += (s, e) => { Selected = SSGet.Select(ZWGis_Text.Get("IDS_Export_Pick_prompt")) ?? Selected; showSelected(true); };
            // The base selectByAdvanced does nothing, so here the click only switches to the
            // Selected radio with the unchanged count.
            advanced_btn.Click += (s, e) => { selectByAdvanced(); showSelected(true); };
            ok_btn.Click += (s, e) => save();
        }

        public Gis_Export_options Options { get; }

        public ObjectIdCollection Selected { get; set; }

        /// <summary>
        /// Selection by a query over the data.
        /// </summary>
        protected virtual void selectByAdvanced()
        {
        }

        /// <summary>
        /// A new selection switches to the selected entities; a cancelled pick keeps the last one.
        /// </summary>
        private void showSelected(bool picked)
        {
            if (picked)
                selected_radio.Checked = true;
            // The localized text is a format string with the count as its argument; a null
            // Selected counts as 0.
            selected_radio.Text = string.Format(ZWGis_Text.Get("IDS_Export_Selected_radio"), Selected == null ? 0 : Selected.Count);
        }

        private void browse()
        {
            // The dialog opens on the path already typed, and a name typed without an extension
            // gets .shp.
            using (SaveFileDialog d = new SaveFileDialog { Filter = ZWGis_Text.Get("IDS_Export_SaveFilter"), DefaultExt = "shp", FileName = path_edit.Text })
            {
                if (d.ShowDialog(this) == DialogResult.OK)
                    path_edit.Text = d.FileName;
            }
        }

        private void save()
        {
            Options.Path = path_edit.Text.Trim();
            // With no projection listed, EPSG is saved as 0; otherwise it is the code of the
            // chosen name.
            Options.EPSG = projection_list.SelectedIndex < 0 ? 0 : _projections.Code((string)projection_list.SelectedItem);
            Options.Mode = all_radio.Checked ? Gis_Export_options.SelectionMode.All : Gis_Export_options.SelectionMode.Selected;
            Options.SplitByLayers = layers_check.Checked;
        }
    }
}
