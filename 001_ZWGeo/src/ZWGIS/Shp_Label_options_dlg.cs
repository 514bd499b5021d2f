/*
 * The Options setter fills the attribute list from the given options and selects the remembered
 * attribute, falling back to the first item. After the dialog is shown, the caller reads Options.
 * After OK it builds new options from the controls and remembers the pick; otherwise it returns
 * the options that were set.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GIS;
using ZWLibrary;

namespace ZWGIS
{
    /// <summary>
    /// Label options dialog: the attribute to write, out of the options' attributes, and the text
    /// style (an existing one or a new name). The attribute picked last is offered first next time.
    /// </summary>
    public class Shp_Label_options_dlg : Form
    {
        /// <summary>
        /// Static, so the last pick outlives each dialog and is shared by every instance.
        /// </summary>
        private static string lastAttribute;
        private ComboBox attribute = new ComboBox() { Name = "attribute", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(100, 12), Width = 180 };
        /// <summary>
        /// Not a drop-down list, so a style name that is not in the list can be typed.
        /// </summary>
        private ComboBox style = new ComboBox() { Name = "style", Location = new Point(100, 42), Width = 180 };
        private Label_options options;

        public Shp_Label_options_dlg()
        {
            Text = ZWGis_Text.Get("IDS_Labeling_Options_Title");
            ClientSize = new Size(292, 112);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            Button ok = new Button() { Text = ZWGis_Text.Get("IDS_OK"), DialogResult = DialogResult.OK, Location = new Point(124, 78) };
            Button cancel = new Button() { Text = ZWGis_Text.Get("IDS_Btn_Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(205, 78) };
            Controls.AddRange(new Control[] {
                new Label() { Text = ZWGis_Text.Get("IDS_Labeling_Attribute_Label"), Location = new Point(8, 15), AutoSize = true }, attribute,
                new Label() { Text = ZWGis_Text.Get("IDS_Labeling_Style_Label"), Location = new Point(8, 45), AutoSize = true }, style, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            // The style list is filled once, at construction.
            style.Items.AddRange(TextStyles.Names.ToArray());
        }

        /// <summary>
        /// After OK: the style and the one attribute picked.
        /// </summary>
        public Label_options Options
        {
            get
            {
                // Cancel or close returns the options last set, unchanged (null if none were set).
                if (DialogResult != DialogResult.OK)
                    return options;
                // Each read after OK updates the remembered attribute; with nothing picked, the
                // old one is kept.
                lastAttribute = attribute.SelectedItem as string ?? lastAttribute;
                List<string> picked = new List<string>();
                if (attribute.SelectedItem != null)
                    picked.Add((string)attribute.SelectedItem);
                // Attributes holds the one name picked, or is empty; StyleName is whatever text
                // the box holds.
                return new Label_options() { StyleName = style.Text, Attributes = picked };
            }
            set
            {
                options = value;
                attribute.Items.Clear();
                attribute.Items.AddRange((value.Attributes ?? new List<string>()).ToArray());
                // After Clear, a name that is not in the list leaves SelectedIndex at -1. For
                // example, a remembered attribute missing from the new options falls back to index
                // 0.
                attribute.SelectedItem = lastAttribute;
                if (attribute.SelectedIndex < 0 && attribute.Items.Count > 0)
                    attribute.SelectedIndex = 0;
                // value must not be null; null Attributes give an empty list.
                style.Text = value.StyleName;
            }
        }
    }
}
