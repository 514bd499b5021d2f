/*
 * Dialog that lists fifteen fixed coordinate systems by their text names, lets the user pick one,
 * and turns the picked name back into a CSSystem through CSSystemFactory. The caller sets a
 * default with SetDefault before the form loads. OnLoad fills the list, highlights and checks that
 * default, then restores the window's last position and size from the user registry; OnClosing
 * saves them again. OK_btn_Click records the choice, OnItemChecked unchecks every other item
 * whenever one changes, and the caller reads the result from SelectedSystem.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CSCalculator;
using ZWGeo;

namespace ZWCSCalculator {
    /// <summary>
    /// this file contains GUI to display a list, one can check one item in the list.
    /// </summary>
    public class CSSystemSelector_form : Form {
        /// <summary>
        /// Read only when the list is filled in OnLoad, so SetDefault must be called before the
        /// form is shown.
        /// </summary>
        private CSSystem _default;
        /// <summary>
        /// Stays null unless OK is clicked while an item is highlighted.
        /// </summary>
        private CSSystem _selected;

        private string _markButtonLabel;
        string _header;

        /// <summary>
        /// Registry subkey under the application's user data key. It holds one child key per form
        /// type with the saved window bounds.
        /// </summary>
        const String DIALOGKEY = "CSSelector_dlg";

        private IContainer components = null;
        private CheckedListBox _systems_list;
        private Button _cancel_btn;
        private Button OK_btn;
        private Button Help_btn;

        /// <param name="header"></param>
        /// <param name="markButtonLabel"></param>
        public CSSystemSelector_form(string header, String markButtonLabel = "") {
            _header = header;
            _markButtonLabel = markButtonLabel;
            InitializeComponent();
            // initLabels must follow InitializeComponent because it writes to the buttons that
            // method creates.
            initLabels();
        }

        /// <summary>
        /// Items are added as strings, so the default is found by matching its ToString text
        /// against the entries. The lookup relies on that text being one of the fifteen names.
        /// </summary>
        private void initList() {
            _systems_list.Items.Add(new CS2000_15().ToString());

            _systems_list.Items.Add(new CS2000_18().ToString());
            _systems_list.Items.Add(new CS2000_21().ToString());
            _systems_list.Items.Add(new CS2000_24().ToString());
            _systems_list.Items.Add(new CS1965_1().ToString());
            _systems_list.Items.Add(new CS1965_2().ToString());
            _systems_list.Items.Add(new CS1965_3().ToString());
            _systems_list.Items.Add(new CS1965_4().ToString());
            _systems_list.Items.Add(new CS1965_5().ToString());
            _systems_list.Items.Add(new CS1942_15().ToString());
            _systems_list.Items.Add(new CS1942_21().ToString());
            _systems_list.Items.Add(new CS1992().ToString());
            _systems_list.Items.Add(new CSUTM_33().ToString());
            _systems_list.Items.Add(new CSUTM_34().ToString());
            _systems_list.Items.Add(new CSUTM_35().ToString());

            if (_default != null) {
                _systems_list.SelectedItem = _default.ToString();
                var index = _systems_list.Items.IndexOf(_default.ToString());
                _systems_list.SetSelected(index, true);
                // Checking the item raises ItemCheck, so OnItemChecked clears any other check.
                _systems_list.SetItemChecked(index, true);
            }
        }

        internal void SetDefault(CSSystem system) {
            _default = system;
        }


        internal CSSystem SelectedSystem() {return _selected;}

        private void OnLoad(object sender, EventArgs e) {
            initList();
            loadPosition();
        }

        private void initLabels() {
            Text = _header;
            _cancel_btn.Text = CSText.Get("IDS_Btn_Cancel");
            // An empty or missing label falls back to the localized Select text.
            if (String.IsNullOrEmpty(_markButtonLabel))
            {
                _markButtonLabel = CSText.Get("IDS_Btn_Select");
            }

            OK_btn.Text = _markButtonLabel;
        }
        
        /// <summary>
        /// The result follows the highlighted item, not the checked one. With nothing highlighted,
        /// _selected stays as it was. The button's DialogResult closes the dialog with OK in either
        /// case.
        /// </summary>
        private void OK_btn_Click(object sender, EventArgs e) {
            if (_systems_list.SelectedItem == null ) {return;}
            _selected = CSSystemFactory.FromText(_systems_list.SelectedItem.ToString());
        }

        /// <summary>
        /// ItemCheck fires before the new state is applied, so e.Index is the item being changed.
        /// Every other item is unchecked, which keeps the list to a single choice.
        /// </summary>
        private void OnItemChecked(object sender, ItemCheckEventArgs e) {
            for (int i = 0; i < _systems_list.Items.Count; i++) {
                if (i != e.Index) { _systems_list.SetItemChecked(i, false); }
            }
        }

        /// <summary>
        /// Reads the bounds that savePosition writes. It expects all four values under the dialog's
        /// key, since savePosition writes them together.
        /// </summary>
        private void loadPosition() {
            Microsoft.Win32.RegistryKey userCADKey =
                System.Windows.Forms.Application.UserAppDataRegistry.OpenSubKey(DIALOGKEY);

            if (userCADKey != null) {
                // The child key is named after the form's full type name, so each form type keeps
                // its own bounds.
                Microsoft.Win32.RegistryKey dialogKey = userCADKey.OpenSubKey(this.GetType().ToString());
                if (dialogKey != null) {
                    Left = (int) dialogKey.GetValue("Left");
                    Top = (int) dialogKey.GetValue("Top");
                    Width = (int) dialogKey.GetValue("Width");
                    Height = (int) dialogKey.GetValue("Height");
                    dialogKey.Close();
                }

                userCADKey.Close();
            }
        }

        /// <summary>
        /// saves position and size of this window
        /// </summary>
        public void savePosition() {
            // CreateSubKey opens keys that already exist, so the earlier values are overwritten.
            Microsoft.Win32.RegistryKey userCADKey =
                System.Windows.Forms.Application.UserAppDataRegistry.CreateSubKey(DIALOGKEY);
            if (userCADKey != null) {
                Microsoft.Win32.RegistryKey dialogKey = userCADKey.CreateSubKey(this.GetType().ToString());
                if (dialogKey != null) {
                    dialogKey.SetValue("Left", Left);
                    dialogKey.SetValue("Top", Top);
                    dialogKey.SetValue("Width", Width);
                    dialogKey.SetValue("Height", Height);
                    dialogKey.Close();
                }

                userCADKey.Close();
            }
        }

        private void OnClosing(object sender, FormClosingEventArgs e) {
            savePosition();
        }

        /// <summary>
        /// The help file path comes from WMS_Panel_cmd and the topic name from the help
        /// configuration, with .htm appended.
        /// </summary>
        private void Help_btn_OnClick(object sender, EventArgs e)
        {
            var path = new WMS_Panel_cmd().helppath();

            String helpname = ZWGeo_HelpCFG.Get("CSSystem_Help_btn");
            Help.ShowHelp(this, path,HelpNavigator.Topic , helpname + ".htm");
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. initLabels replaces the button texts set here, and Load and FormClosing
        /// are wired to OnLoad and OnClosing.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CSSystemSelector_form));
            this._systems_list = new CheckedListBox();
            this._cancel_btn = new Button();
            this.OK_btn = new Button();
            this.Help_btn = new Button();
            this.SuspendLayout();
            // 
            // _systems_list
            // 
            this._systems_list.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                | AnchorStyles.Left)
                | AnchorStyles.Right)));
            this._systems_list.CheckOnClick = true;
            this._systems_list.FormattingEnabled = true;
            this._systems_list.Location = new Point(8, 5);
            this._systems_list.Name = "_systems_list";
            this._systems_list.Size = new Size(192, 274);
            this._systems_list.TabIndex = 0;
            this._systems_list.ThreeDCheckBoxes = true;
            this._systems_list.ItemCheck += new ItemCheckEventHandler(this.OnItemChecked);
            // 
            // _cancel_btn
            // 
            this._cancel_btn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this._cancel_btn.DialogResult = DialogResult.Cancel;
            this._cancel_btn.Location = new Point(43, 295);
            this._cancel_btn.Name = "_cancel_btn";
            this._cancel_btn.Size = new Size(71, 25);
            this._cancel_btn.TabIndex = 1;
            this._cancel_btn.Text = "_anuluj";
            this._cancel_btn.UseVisualStyleBackColor = true;
            // 
            // OK_btn
            // 
            this.OK_btn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.OK_btn.DialogResult = DialogResult.OK;
            this.OK_btn.Location = new Point(130, 295);
            this.OK_btn.Name = "OK_btn";
            this.OK_btn.Size = new Size(70, 25);
            this.OK_btn.TabIndex = 2;
            this.OK_btn.Text = "wybierz";
            this.OK_btn.UseVisualStyleBackColor = true;
            this.OK_btn.Click += new EventHandler(this.OK_btn_Click);
            // 
            // Help_btn
            // 
            this.Help_btn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.Help_btn.BackColor = SystemColors.ButtonFace;
            this.Help_btn.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.Help_btn.ForeColor = SystemColors.ControlText;
            this.Help_btn.Location = new Point(8, 295);
            this.Help_btn.Name = "Help_btn";
            this.Help_btn.Size = new Size(26, 25);
            this.Help_btn.TabIndex = 17;
            this.Help_btn.Text = "?";
            this.Help_btn.UseVisualStyleBackColor = false;
            this.Help_btn.Click += new EventHandler(this.Help_btn_OnClick);
            // 
            // CSSystemSelector_form
            // 
            this.AcceptButton = this.OK_btn;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this._cancel_btn;
            this.ClientSize = new Size(206, 327);
            this.ControlBox = false;
            this.Controls.Add(this.Help_btn);
            this.Controls.Add(this.OK_btn);
            this.Controls.Add(this._cancel_btn);
            this.Controls.Add(this._systems_list);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CSSystemSelector_form";
            this.Text = "CSSystemSelector_form";
            this.FormClosing += new FormClosingEventHandler(this.OnClosing);
            this.Load += new EventHandler(this.OnLoad);
            this.ResumeLayout(false);
        }
    }
}
