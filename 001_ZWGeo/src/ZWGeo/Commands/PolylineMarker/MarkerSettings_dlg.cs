/*
 * Dialog that edits a MarkerOptions object in place. OnLoad fills the lists in a fixed order,
 * loads the saved state, and only then starts listening for text-style changes. The OK button
 * writes the label content, text style, size, rotation and interval back into that same object.
 * Picking the create item in the style list asks for a name and creates or reuses that text style
 * in the working drawing, then selects it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ZWGeo.Markers;
using Library;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGeo.Commands.PolylineMarker
{
	public partial class MarkerSettings_dlg : Form
	{
        /// <summary>
        /// This is the caller's object, not a copy. IDOK_Click changes it, so the caller reads
        /// results from it after the dialog closes.
        /// </summary>
        public MarkerOptions Settings;
        ITextProvider _texts;
        private ObjectId styleId;

        public MarkerSettings_dlg(MarkerOptions Settings, ITextProvider texts)
		{
			InitializeComponent();
			this.Settings = Settings;
            this._texts = texts;
        }

        private void IDOK_Click(object sender, EventArgs e)
        {
            // The layer keyword item makes labels take the selected item's layer. Any other text,
            // including text typed into the box, becomes a fixed label value.
            if (content_list.SelectedItem == _texts.get("IDS_MarkerSettings_Layer_kword"))
            {
                Settings.Value = new SelecteditemLayer();
            }
            else
            {
                Settings.Value = new FixedValueProvider(content_list.Text);
            }
            Settings.TextStyle = TextStyle;
            Settings.TextSize = TextSize;
            Settings.Rotate = rotate_check.Checked;

            // An empty or unparsable interval gives 0, for example "abc" gives 0.
            int.TryParse(markEveryLimitedSegment_edit.Text, out int markEveryLimitedSegment_value);
            Settings.Interval = markEveryLimitedSegment_value;
        }

        double TextSize
        {
            get
            {
                string sizeText = size_list.Text;
                // The height-as-style item returns 0 rather than a number.
                if (sizeText == _texts.get("IDS_MarkerSettings_HeightAsStyle_Item"))
                {
                    return 0;
                }
                var nfi = new System.Globalization.NumberFormatInfo()
                {
                    NumberDecimalSeparator = ","
                };

                var size = 0.0;

                // Dots are turned into commas so either separator can be typed, for example "2.5"
                // becomes "2,5". Text that still fails to parse gives 0.
                sizeText = sizeText.Replace(".", ",");
                double.TryParse(sizeText, System.Globalization.NumberStyles.Any, nfi, out size);
                return size;
            }
        }

        string TextStyle
        { get 
            {
                // With no style selected, or the create item left selected after a cancelled
                // name prompt, the style saved before is kept.
                object item = textStyle_list.SelectedItem;
                if (item == null || (string)item == _texts.get("IDS_MarkerSettings_TextStyle_Create"))
                {
                    return Settings.TextStyle;
                }
                return item.ToString();
            }
        }
        private void OnLoad(object sender, EventArgs e)
		{
			InitValues();
			InitLabels();
			LoadState();
            // Subscribed only after the initial selection is set, so loading the state cannot open
            // the name prompt.
            textStyle_list.SelectedValueChanged += OnTextStyleSelected;
        }

        private void InitLabels()
        {
            this.Text = "";
            // Runs after InitValues, so the create item is added after the existing style names.
            content_list.Items.Add(_texts.get("IDS_MarkerSettings_Layer_kword"));
            textStyle_list.Items.Add(_texts.get("IDS_MarkerSettings_TextStyle_Create"));
            size_list.Items.Add(_texts.get("IDS_MarkerSettings_HeightAsStyle_Item"));
            rotate_check.Text = this._texts.get("IDS_MarkerSettings_Rotation_label");
            markEveryLimitedSegment_label.Text = this._texts.get("IDS_MarkerSettings_markEveryLimitedSegment_label");
        }

        private void InitValues()
        {
            textStyle_list.Items.AddRange(TextStyles.Names.ToArray());
        }

        /// <summary>
        /// Must run after InitLabels, because the layer keyword item has to exist before it can be
        /// selected.
        /// </summary>
        private void LoadState()
        {
            if (Settings.Value is SelecteditemLayer)
            {
                content_list.SelectedItem = _texts.get("IDS_MarkerSettings_Layer_kword");
            }
            else if (Settings.Value is FixedValueProvider)
            {
                var fixedValue = Settings.Value as FixedValueProvider;
                // A saved fixed value is added as a list item so that it can be selected.
                content_list.Items.Add(fixedValue.Get);
                content_list.SelectedItem = fixedValue.Get;
            }
            
            // A saved style that is not in the list leaves no selection. The TextStyle getter then
            // returns the saved name.
            textStyle_list.SelectedItem = Settings.TextStyle;
            rotate_check.Checked = Settings.Rotate;
            markEveryLimitedSegment_edit.Text = Settings.Interval.ToString();

            try
            {
                var nfi = new System.Globalization.NumberFormatInfo()
                {
                    NumberDecimalDigits = 2,
                    NumberDecimalSeparator = ","
                };

                // Shown with a comma separator, so 2.5 appears as "2,5". This matches what the
                // TextSize getter parses.
                size_list.Text = Settings.TextSize.ToString(nfi);
            }
            catch (Exception ex)
            {
                ZWPrinter.Print(ex.Message);
            }
        }

        private void CreateTextStyle(string StyleName)
        {
            // The transaction is disposed by the using block. The list is updated only after the
            // commit.
            var t = ZwSoft.ZwCAD.DatabaseServices.HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction();

            using (t)
            {
                // An existing style with this name is reused. Its text size is still overwritten
                // with the FM_Height setting.
                styleId = TextStyles.GetOrCreate(StyleName, t);
                var style = t.GetObject(styleId, ZwSoft.ZwCAD.DatabaseServices.OpenMode.ForWrite) as ZwSoft.ZwCAD.DatabaseServices.TextStyleTableRecord;
                var settings = new ZWGeo_Current_Settings().GetSettings();
                style.TextSize = settings.FM_Height;
                t.Commit();

                TextStyleCreated(StyleName);
            }
        }

        void TextStyleCreated(string styleName)
        {
            // An existing style is already in the list.
            if (!textStyle_list.Items.Contains(styleName))
                textStyle_list.Items.Add(styleName);
            // Selecting the new style fires OnTextStyleSelected again. That call returns early
            // because the item is not the create item.
            textStyle_list.SelectedItem = styleName;
        }

        void OnTextStyleSelected(object sender, EventArgs e) 
        { 
            if ((string)textStyle_list.SelectedItem != _texts.get("IDS_MarkerSettings_TextStyle_Create"))
            {
                return;
            }
            
            // Offers "ZWGeo_LayerLabel" as the default name. Cancelling gives an empty string, so
            // nothing is created.
            string StyleName=Microsoft.VisualBasic.Interaction.InputBox(_texts.get("IDS_MarkerSettings_TextStyle_Name_prompt"), "ZWGeo", "ZWGeo_LayerLabel", 0, 0);
            if (string.IsNullOrEmpty(StyleName))
            {
                return;
            }

            CreateTextStyle(StyleName);
        }
    }
}
