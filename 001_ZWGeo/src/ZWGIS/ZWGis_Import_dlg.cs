/*
 * Lays out a shapefile import form with the add and button helpers. Options must be set before the
 * form is shown, because the Load handler copies it into the controls through show. The field and
 * label lists are filled by readFields from the chosen file's attribute table: on show, after
 * browsing, and when the path box loses focus. The projection is kept in a field that
 * selectProjection changes. When the .prj choice is on, accept reads the projection from the .prj
 * next to the file instead. accept writes every control back into the same options object and
 * closes with OK; Cancel closes without writing.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DotSpatial.Data;
using DotSpatial.Projections;
using GIS;
using GIS.CRC;
using GIS.Shp;
using GIS.ViewModel;
using ZWCSCalculator;
using ZWLibrary;

namespace ZWGIS
{
    /// <summary>
    /// Shapefile import options dialog: the file, its projection, layers, labels, hatches and
    /// symbols. Options are shown when the dialog opens and written only on OK.
    /// </summary>
    public class ZWGis_Import_dlg : Form
    {
        private Projections projections;
        private string prjFilesPath;
        private ILibrariesRepo libraries;
        /// <summary>
        /// The projection from the options or the last one picked; it is saved only when the named
        /// choice is on.
        /// </summary>
        private ProjectionInfo projection;

        private TextBox path_edit = new TextBox();
        private RadioButton prj_radio = new RadioButton() { Text = ZWGis_Text.Get("IDS_SHP_Import_FromPrj") };
        private RadioButton named_radio = new RadioButton() { Text = ZWGis_Text.Get("IDS_SHP_Import_Named") };
        private Label projection_label = new Label();
        private RadioButton intoOne_radio = new RadioButton() { Text = ZWGis_Text.Get("IDS_SHP_Import_OneLayer") };
        private TextBox layer_edit = new TextBox();
        private RadioButton byField_radio = new RadioButton() { Text = ZWGis_Text.Get("IDS_SHP_Import_ByField") };
        private ComboBox field_list = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };
        private CheckBox random_check = new CheckBox() { Text = ZWGis_Text.Get("IDS_SHP_Import_RandomColors") };
        private CheckBox labels_check = new CheckBox() { Text = ZWGis_Text.Get("IDS_SHP_Import_Labels") };
        private ComboBox label_list = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };
        private ComboBox style_list = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };
        private CheckBox hatch_check = new CheckBox() { Text = ZWGis_Text.Get("IDS_SHP_Import_Hatch") };
        /// <summary>
        /// The only list left editable, so a hatch pattern name can be typed besides the four
        /// listed.
        /// </summary>
        private ComboBox pattern_list = new ComboBox();
        private CheckBox symbols_check = new CheckBox() { Text = ZWGis_Text.Get("IDS_SHP_Import_Symbols") };
        private ComboBox library_list = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };

        public ZWGis_Import_dlg(Projections projections, string prjFilesPath, ILibrariesRepo libraries)
        {
            this.projections = projections;
            this.prjFilesPath = prjFilesPath;
            this.libraries = libraries;

            Text = ZWGis_Text.Get("IDS_SHP_Import_Title");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(470, 330);

            GroupBox crs = new GroupBox() { Text = ZWGis_Text.Get("IDS_SHP_Import_Projection"), Height = 50 };
            GroupBox layers = new GroupBox() { Text = ZWGis_Text.Get("IDS_SHP_Import_Layers"), Height = 80 };
            add(this, new Label() { Text = ZWGis_Text.Get("IDS_SHP_Import_File") }, 12, 15, 50);
            add(this, path_edit, 70, 12, 340);
            add(this, button("...", browse), 420, 10, 38);
            add(this, crs, 12, 42, 446);
            add(crs, prj_radio, 10, 18, 130);
            add(crs, named_radio, 146, 18, 70);
            add(crs, projection_label, 218, 22, 120);
            add(crs, button(ZWGis_Text.Get("IDS_SHP_Import_Select"), selectProjection), 340, 16, 98);
            add(this, layers, 12, 100, 446);
            add(layers, intoOne_radio, 10, 20, 140);
            add(layers, layer_edit, 158, 20, 150);
            add(layers, byField_radio, 10, 48, 140);
            add(layers, field_list, 158, 48, 150);
            add(layers, random_check, 316, 48, 126);
            add(this, labels_check, 12, 196, 150);
            add(this, label_list, 170, 196, 150);
            add(this, style_list, 330, 196, 128);
            add(this, hatch_check, 12, 228, 150);
            add(this, pattern_list, 170, 228, 150);
            add(this, symbols_check, 12, 260, 150);
            add(this, library_list, 170, 260, 150);
            Button ok = button(ZWGis_Text.Get("IDS_OK"), accept);
            // Cancel has no action; its DialogResult alone closes the form and leaves Options
            // untouched.
            Button cancel = button(ZWGis_Text.Get("IDS_Btn_Cancel"), null);
            cancel.DialogResult = DialogResult.Cancel;
            // OK has no DialogResult of its own, so accept sets one to close the form after
            // writing the options.
            add(this, ok, 290, 296, 80);
            add(this, cancel, 378, 296, 80);
            AcceptButton = ok;
            CancelButton = cancel;

            pattern_list.Items.AddRange(new object[] { "SOLID", "ANSI31", "ANSI37", "NET" });
            style_list.Items.AddRange(TextStyles.Names.ToArray());
            // Libraries are shown by the keys of the Maps lookup; accept turns the chosen key back
            // into its path value.
            library_list.Items.AddRange(libraries.Maps.Keys.ToArray());
            // Re-reads the fields when a path has been typed by hand rather than browsed.
            path_edit.Leave += (s, e) => readFields();
            // Deferred to Load so that Options, set after construction, is available.
            Load += (s, e) => show();
        }

        public SHP_Import_options Options { get; set; }

        private static void add(Control parent, Control c, int x, int y, int width)
        {
            c.Location = new Point(x, y);
            c.Width = width;
            parent.Controls.Add(c);
        }

        private Button button(string text, Action click)
        {
            Button b = new Button() { Text = text };
            if (click != null)
                b.Click += (s, e) => click();
            return b;
        }

        private static void select(ComboBox list, string item)
        {
            // Falls back to the first item when the wanted one is null or not listed, and to no
            // selection when the list is empty.
            list.SelectedItem = item != null && list.Items.Contains(item) ? item : list.Items.Cast<object>().FirstOrDefault();
        }

        private void show()
        {
            SHP_Import_options o = Options;
            path_edit.Text = o.SelectedPath;
            projection = o.Projection;
            prj_radio.Checked = o.ProjectionFromPrj;
            named_radio.Checked = !o.ProjectionFromPrj;
            showProjection();
            bool byField = o.LayerOptions.Mode == SHP_Import_LayerOptions.LayeringMode.ByField;
            byField_radio.Checked = byField;
            intoOne_radio.Checked = !byField;
            // In by-field mode the options' Layer holds a field name, not a layer name, so the
            // layer box is left blank.
            layer_edit.Text = byField ? "" : o.LayerOptions.Layer;
            random_check.Checked = o.LayerOptions.RandomColors;
            labels_check.Checked = o.DrawLabels;
            hatch_check.Checked = o.FillByHatches;
            pattern_list.Text = o.Hatching.PatternName;
            select(style_list, o.Labeling.StyleName);
            symbols_check.Checked = o.SymbolsOptions.Enable;
            // A reverse lookup from the saved symbols path to its library name. With no match,
            // FirstOrDefault yields a default pair whose Key is null, so select picks the first
            // library.
            select(library_list, libraries.Maps.FirstOrDefault(m => m.Value == o.SymbolsOptions.SymbolsPath).Key);
            readFields();
        }

        private void showProjection()
        {
            projection_label.Text = projection == null ? ZWGis_Text.Get("IDS_SHP_Import_NoProjection") : "EPSG:" + projection.AuthorityCode;
        }

        /// <summary>
        /// Lists the fields of the chosen file; a file that cannot be read lists none.
        /// </summary>
        private void readFields()
        {
            // Cleared first, so a file that cannot be opened leaves both lists empty.
            field_list.Items.Clear();
            label_list.Items.Clear();
            try
            {
                foreach (DataColumn c in Shapefile.OpenFile(path_edit.Text).DataTable.Columns)
                {
                    field_list.Items.Add(c.ColumnName);
                    label_list.Items.Add(c.ColumnName);
                }
            }
            catch (Exception) { }
            // The preselection comes from Options, not from the earlier choice in the list. A new
            // file keeps the saved field only if it has a column of that name; otherwise its first
            // field is chosen.
            select(field_list, Options.LayerOptions.Mode == SHP_Import_LayerOptions.LayeringMode.ByField ? Options.LayerOptions.Layer : null);
            // Attributes may be null; then, as with an unlisted name, the first field is chosen.
            select(label_list, Options.Labeling.Attributes?.FirstOrDefault());
        }

        private void browse()
        {
            using (OpenFileDialog dlg = new OpenFileDialog() { Filter = "Shapefile (*.shp)|*.shp" })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                path_edit.Text = dlg.FileName;
                // The layer name defaults to the file name without extension, e.g. roads.shp gives
                // roads.
                layer_edit.Text = Path.GetFileNameWithoutExtension(dlg.FileName);
                readFields();
            }
        }

        private void selectProjection()
        {
            ProjectionInfo p = new CRCSelector_ByDlg(new CSText(), projections, projection).Ask();
            // A null answer from the selector leaves the projection and the radios as they were.
            if (p == null)
                return;
            projection = p;
            // Choosing a projection explicitly switches to the named choice, so accept saves it
            // instead of reading the .prj.
            named_radio.Checked = true;
            showProjection();
        }

        /// <summary>
        /// The .prj beside the file; one that matches a file of the projections folder (named by
        /// its EPSG code) is that EPSG projection. Null without a readable .prj.
        /// </summary>
        private ProjectionInfo readPrj(string shp)
        {
            string prj = Path.ChangeExtension(shp, ".prj");
            if (!File.Exists(prj))
                return null;
            string wkt = File.ReadAllText(prj);
            if (Directory.Exists(prjFilesPath))
            {
                // Compares with all whitespace removed, so line breaks or indentation do not
                // matter. The file name must parse as an integer; e.g. a matching 4326.prj gives
                // FromEpsgCode(4326), while a matching file with a non-numeric name is skipped.
                foreach (string f in Directory.GetFiles(prjFilesPath, "*.prj"))
                    if (Regex.Replace(File.ReadAllText(f), "\\s", "") == Regex.Replace(wkt, "\\s", "") && int.TryParse(Path.GetFileNameWithoutExtension(f), out int code))
                        return ProjectionInfo.FromEpsgCode(code);
            }
            try
            {
                // Without a folder match, the text is parsed as ESRI WKT, and text that cannot be
                // parsed gives null.
                return ProjectionInfo.FromEsriString(wkt);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void accept()
        {
            SHP_Import_options o = Options;
            o.SelectedPath = path_edit.Text;
            o.ProjectionFromPrj = prj_radio.Checked;
            // The .prj is read from the path as it stands at OK, so a file without one saves a
            // null projection.
            o.Projection = prj_radio.Checked ? readPrj(path_edit.Text) : projection;
            o.LayerOptions.Mode = byField_radio.Checked ? SHP_Import_LayerOptions.LayeringMode.ByField : SHP_Import_LayerOptions.LayeringMode.IntoOne;
            // By field, Layer takes the chosen field name, which is null when the file gave no
            // fields.
            o.LayerOptions.Layer = byField_radio.Checked ? (string)field_list.SelectedItem : layer_edit.Text;
            o.LayerOptions.RandomColors = random_check.Checked;
            o.DrawLabels = labels_check.Checked;
            // Only one label attribute can be chosen here; it is saved as a one-item list, or null
            // when none is listed.
            o.Labeling.Attributes = label_list.SelectedItem == null ? null : new System.Collections.Generic.List<string>() { (string)label_list.SelectedItem };
            o.Labeling.StyleName = (string)style_list.SelectedItem;
            o.FillByHatches = hatch_check.Checked;
            o.Hatching.PatternName = pattern_list.Text;
            o.SymbolsOptions.Enable = symbols_check.Checked;
            // With no library listed, the saved symbols path is left as it was.
            if (library_list.SelectedItem != null)
                o.SymbolsOptions.SymbolsPath = libraries.Maps[(string)library_list.SelectedItem];
            DialogResult = DialogResult.OK;
        }
    }
}
