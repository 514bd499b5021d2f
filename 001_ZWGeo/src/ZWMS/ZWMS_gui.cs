/*
 * Builds a docked CAD panel tab that fetches map images from a WMS server the user picks.
 * WMS_Panel keeps a single static WMS_tab: the first time a host panel exists, it creates the tab,
 * adds it under a localized header and initializes it; later calls only re-run the tab's
 * Initialize. In the tab, the get button reads capabilities for the typed server and fills the
 * layer tree, the CRS and format lists and the size fields, then zooms the drawing to the layers'
 * extent. The insert buttons check the inputs, gather the choices into WMS_SelectedParams (reading
 * capabilities again), lock through Panel_cmd and run the map or area command with the chosen
 * folder. The folder text is kept with a trailing backslash and is saved to the active document
 * when picked through the folder dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using System.IO;

using Library;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.Geometry;

namespace ZWMS
{
    internal class WMS_Panel
    {
        /// <summary>
        /// Static, so every WMS_Panel instance shares one tab and the tab is added to the host
        /// panel at most once.
        /// </summary>
        private static WMS_tab _wmsTab;

        #region INICJALIZACJA
        public WMS_Panel()
        {
            Initialize();
        }
        private static void Initialize()
        {
            // Only a tab that has not been created needs to be added to the host panel; an
            // existing one just has its folder path reloaded.
            if (_wmsTab == null)
            {
                // If the host panel does not exist yet, nothing is created, and a later
                // construction or Start call can try again.
                if (ZWMS_Module._panel != null)
                {
                    _wmsTab = new WMS_tab();
                    ZWMS_Module._panel.Add(new WMS.WMS_Text().get("IDS_Panel_Header"), _wmsTab);
                    // Called after the tab has been added to the host panel.
                    _wmsTab.Initialize();
                }
            }
            else
            {
                _wmsTab.Initialize();
            }
              
        }
        #endregion

        #region START
        internal void Start()
        {
            // Start only retries when there is no host panel; with a tab already created, that
            // retry just reloads its folder path.
            if (ZWMS_Module._panel == null)
            {
                Initialize();
            }
        }
        #endregion
    }
    public class WMS_tab : UserControl
    {
        #region POLA KLASY
        private System.ComponentModel.IContainer components;
        private ToolTip Help_tips;
        private ComboBox ImageFormats_list;
        private ComboBox CoordinateSystems_list;
        private TreeView ServerCapabilities_tree;
        private Button getServices_btn;
        private Button insertMap_btn;
        private Button insertInArea_btn;
        private ComboBox servers_list;
        private RichTextBox width_edit;
        private RichTextBox height_edit;
        private FolderBrowserDialog _askForFolder_dlg;
        private OpenFileDialog _askForFile_dlg;
        private PropertyGrid _params_grid;
        private RichTextBox _mapsLocalization_edit;
        private Button _mapsLocalization_btn;
        private GroupBox server_group;
        private GroupBox raster_path_group;
        private Label Unofficial_lab;
        private Button Help_btn;

        /// <summary>
        /// Supplies every localized label, tooltip and header by string ID.
        /// </summary>
        Library.ITextProvider _texts = new WMS.WMS_Text();
        #endregion

        #region KONSTUKTORY
        public WMS_tab()
        {

            InitializeComponent();
            initToolTips();
            initLabels();
           
        }

        private void initLabels()
        {
            // The bracketed prompt is what IsServerSelected treats as no choice, so clicking
            // before a server is chosen does nothing.
            servers_list.Text                     = "[" + _texts.get("IDS_Servers_prompt") + "]";
            getServices_btn.Text                  = _texts.get("IDS_GetServices_btn_label");
            insertInArea_btn.Text                 = _texts.get("IDS_insertInArea_btn_label");
            insertMap_btn.Text                    = _texts.get("IDS_insertMap_btn_label");
            server_group.Text                     = _texts.get("IDS_server_group_label");
            raster_path_group.Text                = _texts.get("IDS_rasterPath_group_label");
            Unofficial_lab.Text                   = _texts.get("IDS_WMS_isUnofficial");
        }

        private void initToolTips()
        {
            Help_tips.SetToolTip(insertMap_btn, _texts.get("IDS_InserMap_btn_Tooltip"));
            Help_tips.SetToolTip(insertInArea_btn, _texts.get("IDS_InserMapInArea_btn_Tooltip"));
        }

        /// <summary>
        /// Each access reads the capabilities again from the current server text; nothing is cached
        /// between the get click and the insert clicks.
        /// </summary>
        private WMS.WMSCapabilities Capabilities
        { 
            get{
                return WMS.WMSCapabilitiesReader.Read(servers_list.Text);
               }
        }
        #endregion

        #region UI CONTROLS
        private void WMS_Get_Click(object sender, EventArgs e)
        {
            try
            {
                if (!IsServerSelected())
                    return;

                var capabilities = Capabilities;

                WMS.WMS_Capabilites_View.Display(ServerCapabilities_tree,capabilities);
                WMS.WMS_Capabilites_View.DisplayCRS(CoordinateSystems_list, capabilities);
                WMS.WMS_Capabilites_View.DisplayFileFormats(ImageFormats_list, capabilities);

                width_edit.Text  = capabilities.Width.Value();
                height_edit.Text = capabilities.Height.Value();

                // The extent is taken over all layers in the chosen CRS, and the view's Z is set
                // to 0 because the map is flat.
                var bbox = capabilities.Layers.Size(CoordinateSystems_list.Text);
                /// przybliżam widok do rozmiarów rozdzielczości mapy
                ZWLibrary.Zoom.Extends(new Extents3d(new Point3d(bbox.Min.X,bbox.Min.Y,0.0),
                                                         new Point3d(bbox.Max.X,bbox.Max.Y,0.0)));
            }
            catch (SystemException ex)
            {
                WMS.WMSPrinter.Print(ex);
            }
        }


        bool IsServerSelected()
        {
            // The prompt in brackets is not a server.
            return !string.IsNullOrEmpty(servers_list.Text) && !servers_list.Text.StartsWith("[");
        }
        ///Zbieram wybrane parametry do pobrania mapy WMS
        WMS.WMS_SelectedParams SelectedParams()
        {
            var capabilities = Capabilities;
            // Only the layers whose nodes are checked in the tree are kept.
            var layers = capabilities.Layers.Select(WMS.WMS_Capabilites_View.GetLayers(ServerCapabilities_tree));
            var image = capabilities.ImagesFormats[ImageFormats_list.Text];
            // int.Parse throws FormatException for text such as "abc"; it derives from
            // SystemException, so the calling click handler catches it and passes it to
            // WMSPrinter.Print.
            image.W = int.Parse(width_edit.Text);
            image.H = int.Parse(height_edit.Text);
            // Unlike the get click, the range here covers only the selected layers.
            var range = layers.Size(CoordinateSystems_list.Text);

            return new WMS.WMS_SelectedParams()
            {
                Capabilities = capabilities,
                Layers = layers,
                Styles = new WMS.WMSStyles(),
                Image = image,
                CRS = capabilities.CRS[CoordinateSystems_list.Text],
                Range = new WMS.BBox(range.Min.X, range.Min.Y, range.Max.X, range.Max.Y)
            };
        }
       
        private void insertInArea_btn_Click(object sender, EventArgs e)
        {
            try
            {
                if (!validateForInsertMap())
                    return;

                var wmsparams = SelectedParams();

                Panel_cmd cmd = new Panel_cmd();
                // The lock is taken before the command runs and released after it returns.
                cmd.Lock();
                WMS_Area_cmd.Run(wmsparams, mapsLocalization());
                cmd.UnLock();
            }
            catch (SystemException ex)
            {
                WMS.WMSPrinter.Print(ex);
            }
        }
        private void insert_map_btn_Click(object sender, EventArgs e)
        {
            try
            {
                if (!validateForInsertMap())
                    return;

                var wmsparams = SelectedParams();

                Panel_cmd cmd = new Panel_cmd();
                cmd.Lock();
                WMS_Map_cmd.Run(wmsparams, mapsLocalization());
                cmd.UnLock();
            }
            catch (SystemException ex)
            {
                WMS.WMSPrinter.Print(ex);
            }
        }

        /// <summary>
        /// Fails silently, with no message, when any input is missing; the tree stays empty until
        /// the get click has displayed capabilities. Checked nodes are not counted, only nodes that
        /// exist.
        /// </summary>
        bool validateForInsertMap()
        {
            if (!IsServerSelected())
                return false;

            if (string.IsNullOrEmpty(_mapsLocalization_edit.Text))
                return false;

            if (string.IsNullOrEmpty(width_edit.Text))
                return false;
            
            if (string.IsNullOrEmpty(height_edit.Text))
                return false;

            if (string.IsNullOrEmpty(CoordinateSystems_list.Text))
                return false;

            if (string.IsNullOrEmpty(ImageFormats_list.Text))
                return false;

            if (ServerCapabilities_tree.GetNodeCount(true) < 1)
                return false;

            return true;
        }
       
        //Every time a node checkbox def - this event will emerged and call all its 
        //subnodes to be checked with the same state
        private void OnCheck(object sender,TreeViewEventArgs e)
        {
            // Setting a child's Checked raises AfterCheck again for that child, so the state
            // spreads through the whole subtree, not only one level down.
            if (e.Node.Checked)
            {
                foreach (TreeNode node in e.Node.Nodes)
                    node.Checked = true;
            }
            else
            {
                foreach (TreeNode node in e.Node.Nodes)
                    node.Checked = false;
            }
        }

        private void WMS_tab_Load(object sender, EventArgs e)
        {
            new WMS.WMSCapabilities();
            initLocalization();
        }

        private void initLocalization()
        {
            // Cleared first so an empty result from the document does not leave the previous path
            // showing.
            _mapsLocalization_edit.Text = "";
            var path = new ZWMS_ActiveDocument().Localization();
            setLocalization(path);
        }

        private void setLocalization(string path)
        {
            _mapsLocalization_edit.Text = path;
            // Ensures one trailing separator, e.g. "C:\maps" becomes "C:\maps\", while "C:\maps\"
            // is left as it is.
            if (_mapsLocalization_edit.Text.EndsWith(@"\")) return;
            _mapsLocalization_edit.Text +=@"\";
        }



        public void Initialize()
        {
            initLocalization();
        }

        #endregion
        private void _mapsLocalization_btn_Click(object sender, EventArgs e)
        {
            Panel_cmd cmd = new Panel_cmd();
            cmd.Lock();

            askForFolderByFolderSelector();

            cmd.UnLock();
        }

        void askForFolderByFolderSelector()
        {
            _askForFolder_dlg.ShowNewFolderButton = true;

            // Starts the dialog at the current folder, with the backslash added by
            // mapsLocalization.
            _askForFolder_dlg.SelectedPath = mapsLocalization();
           
            if (_askForFolder_dlg.ShowDialog() == DialogResult.OK)
            {
                var path = _askForFolder_dlg.SelectedPath;
                setLocalization(path);

                /// Do aktywnego dokumentu
                ZWMS_ActiveDocument d = new ZWMS_ActiveDocument();
                // The raw dialog path is saved to the document, without the backslash added to the
                // text box.
                d.SaveLocalization(path);
            }
               
        }

        void askForFolderByFileSelector()
        {
            // With name checks and the file-exists check off, the user can type any file name in a
            // real folder, and only its directory part is kept. Unlike the folder dialog, this
            // path is not saved to the document.
            _askForFile_dlg.ValidateNames = false;
            _askForFile_dlg.CheckFileExists = false;
            _askForFile_dlg.CheckPathExists = true;

            _askForFile_dlg.InitialDirectory = mapsLocalization();

            if (_askForFile_dlg.ShowDialog() == DialogResult.OK)
            {
                var path = Path.GetDirectoryName(_askForFile_dlg.FileName);
                setLocalization(path);
            }
        }

        /// <summary>
        /// Returns the folder text with a trailing backslash without changing the text box.
        /// </summary>
        String mapsLocalization()
        {
            var path = _mapsLocalization_edit.Text;
            
            if (!path.EndsWith(@"\"))
                path  += @"\";

            return path;
        }

        private void Help_btn_OnClick(object sender, EventArgs e)
        {
            // The help topic file is the configured name for this button plus ".htm".
            var hpath = new ZWGeo.WMS_Panel_cmd().helppath();
            var hfile = ZWGeo.ZWGeo_HelpCFG.Get("WMS_Help_btn");
            Help.ShowHelp(this, hpath, HelpNavigator.Topic, hfile + ".htm");
        }

        #region DESIGNER
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout set up at design time. The server combo is left editable so a URL can be typed;
        /// the design-time texts are replaced by initLabels after this runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Help_tips = new ToolTip(this.components);
            this.ImageFormats_list = new ComboBox();
            this.CoordinateSystems_list = new ComboBox();
            this.ServerCapabilities_tree = new TreeView();
            this.getServices_btn = new Button();
            this.insertMap_btn = new Button();
            this.insertInArea_btn = new Button();
            this.servers_list = new ComboBox();
            this.width_edit = new RichTextBox();
            this.height_edit = new RichTextBox();
            this._askForFolder_dlg = new FolderBrowserDialog();
            this._askForFile_dlg = new OpenFileDialog();
            this._params_grid = new PropertyGrid();
            this._mapsLocalization_edit = new RichTextBox();
            this._mapsLocalization_btn = new Button();
            this.server_group = new GroupBox();
            this.raster_path_group = new GroupBox();
            this.Unofficial_lab = new Label();
            this.Help_btn = new Button();
            this.server_group.SuspendLayout();
            this.raster_path_group.SuspendLayout();
            this.SuspendLayout();
            // 
            // ImageFormats_list
            // 
            this.ImageFormats_list.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ImageFormats_list.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ImageFormats_list.FormattingEnabled = true;
            this.ImageFormats_list.Location = new Point(183, 147);
            this.ImageFormats_list.Name = "ImageFormats_list";
            this.ImageFormats_list.Size = new Size(112, 21);
            this.ImageFormats_list.TabIndex = 4;
            // 
            // CoordinateSystems_list
            // 
            this.CoordinateSystems_list.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CoordinateSystems_list.DropDownStyle = ComboBoxStyle.DropDownList;
            this.CoordinateSystems_list.FormattingEnabled = true;
            this.CoordinateSystems_list.Location = new Point(183, 120);
            this.CoordinateSystems_list.Name = "CoordinateSystems_list";
            this.CoordinateSystems_list.Size = new Size(112, 21);
            this.CoordinateSystems_list.TabIndex = 3;
            // 
            // ServerCapabilities_tree
            // 
            this.ServerCapabilities_tree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ServerCapabilities_tree.CheckBoxes = true;
            this.ServerCapabilities_tree.FullRowSelect = true;
            this.ServerCapabilities_tree.Location = new Point(3, 92);
            this.ServerCapabilities_tree.Name = "ServerCapabilities_tree";
            this.ServerCapabilities_tree.Size = new Size(172, 343);
            this.ServerCapabilities_tree.TabIndex = 8;
            this.ServerCapabilities_tree.AfterCheck += new TreeViewEventHandler(this.OnCheck);
            // 
            // getServices_btn
            // 
            this.getServices_btn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.getServices_btn.Location = new Point(183, 92);
            this.getServices_btn.Name = "getServices_btn";
            this.getServices_btn.Size = new Size(112, 22);
            this.getServices_btn.TabIndex = 2;
            this.getServices_btn.Text = "_sprawdź";
            this.getServices_btn.UseVisualStyleBackColor = true;
            this.getServices_btn.Click += new EventHandler(this.WMS_Get_Click);
            // 
            // insertMap_btn
            // 
            this.insertMap_btn.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.insertMap_btn.AutoSize = true;
            this.insertMap_btn.Location = new Point(55, 444);
            this.insertMap_btn.Name = "insertMap_btn";
            this.insertMap_btn.Size = new Size(110, 23);
            this.insertMap_btn.TabIndex = 7;
            this.insertMap_btn.Text = "_wstaw";
            this.insertMap_btn.UseVisualStyleBackColor = true;
            this.insertMap_btn.Click += new EventHandler(this.insert_map_btn_Click);
            // 
            // insertInArea_btn
            // 
            this.insertInArea_btn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.insertInArea_btn.AutoSize = true;
            this.insertInArea_btn.Location = new Point(180, 444);
            this.insertInArea_btn.Name = "insertInArea_btn";
            this.insertInArea_btn.Size = new Size(110, 23);
            this.insertInArea_btn.TabIndex = 8;
            this.insertInArea_btn.Text = "_wstaw w obszarze";
            this.insertInArea_btn.UseVisualStyleBackColor = true;
            this.insertInArea_btn.Click += new EventHandler(this.insertInArea_btn_Click);
            // 
            // servers_list
            // 
            this.servers_list.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.servers_list.FormattingEnabled = true;
            this.servers_list.Items.AddRange(new object[] {
                "https://integracja01.gugik.gov.pl/cgi-bin/KrajowaIntegracjaEwidencjiGruntow",
                "https://integracja.gugik.gov.pl/cgi-bin/KrajowaIntegracjaBazDanychObiektowTopograficznych",
                "https://integracja.gugik.gov.pl/cgi-bin/KrajowaIntegracjaUzbrojeniaTerenu",
                "https://mapy.geoportal.gov.pl/wss/service/pub/guest/kompozycja_BDOT10k_WMS/MapServer/WMSServer",
                "https://mapy.geoportal.gov.pl/wss/service/pub/guest/G2_OSNOWA_WMS/MapServer/WMSServer",
                "https://mapy.geoportal.gov.pl/wss/service/pub/guest/G2_ASG_EUPOS_WMS/MapServer/WMSServer",
                "https://integracja.gugik.gov.pl/cgi-bin/KrajowaIntegracjaSzczegolowychOsnowGeodezyjnych",
                "https://www.gebco.net/data_and_products/gebco_web_services/web_map_service/mapserv"});
            this.servers_list.Location = new Point(6, 13);
            this.servers_list.Name = "servers_list";
            this.servers_list.Size = new Size(280, 21);
            this.servers_list.TabIndex = 1;
            this.servers_list.Text = "[]";
            // 
            // width_edit
            // 
            this.width_edit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.width_edit.Location = new Point(183, 174);
            this.width_edit.Name = "width_edit";
            this.width_edit.Size = new Size(112, 19);
            this.width_edit.TabIndex = 5;
            this.width_edit.Text = "";
            // 
            // height_edit
            // 
            this.height_edit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.height_edit.Location = new Point(183, 199);
            this.height_edit.Name = "height_edit";
            this.height_edit.Size = new Size(112, 19);
            this.height_edit.TabIndex = 6;
            this.height_edit.Text = "";
            // 
            // _askForFile_dlg
            // 
            this._askForFile_dlg.AddExtension = false;
            this._askForFile_dlg.CheckFileExists = false;
            // 
            // _params_grid
            // 
            this._params_grid.HelpVisible = false;
            this._params_grid.Location = new Point(183, 224);
            this._params_grid.Name = "_params_grid";
            this._params_grid.PropertySort = PropertySort.Categorized;
            this._params_grid.Size = new Size(107, 166);
            this._params_grid.TabIndex = 10;
            this._params_grid.ToolbarVisible = false;
            this._params_grid.Visible = false;
            // 
            // _mapsLocalization_edit
            // 
            this._mapsLocalization_edit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._mapsLocalization_edit.Location = new Point(6, 16);
            this._mapsLocalization_edit.Multiline = false;
            this._mapsLocalization_edit.Name = "_mapsLocalization_edit";
            this._mapsLocalization_edit.Size = new Size(249, 21);
            this._mapsLocalization_edit.TabIndex = 11;
            this._mapsLocalization_edit.Text = "";
            // 
            // _mapsLocalization_btn
            // 
            this._mapsLocalization_btn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._mapsLocalization_btn.Location = new Point(261, 16);
            this._mapsLocalization_btn.Name = "_mapsLocalization_btn";
            this._mapsLocalization_btn.Size = new Size(25, 21);
            this._mapsLocalization_btn.TabIndex = 12;
            this._mapsLocalization_btn.Text = "...";
            this._mapsLocalization_btn.UseVisualStyleBackColor = true;
            this._mapsLocalization_btn.Click += new EventHandler(this._mapsLocalization_btn_Click);
            // 
            // server_group
            // 
            this.server_group.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.server_group.Controls.Add(this.servers_list);
            this.server_group.ForeColor = SystemColors.Control;
            this.server_group.Location = new Point(4, 3);
            this.server_group.Name = "server_group";
            this.server_group.Size = new Size(292, 40);
            this.server_group.TabIndex = 13;
            this.server_group.TabStop = false;
            this.server_group.Text = "_server_label";
            // 
            // raster_path_group
            // 
            this.raster_path_group.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.raster_path_group.Controls.Add(this._mapsLocalization_btn);
            this.raster_path_group.Controls.Add(this._mapsLocalization_edit);
            this.raster_path_group.ForeColor = SystemColors.Control;
            this.raster_path_group.Location = new Point(4, 43);
            this.raster_path_group.Name = "raster_path_group";
            this.raster_path_group.Size = new Size(292, 43);
            this.raster_path_group.TabIndex = 14;
            this.raster_path_group.TabStop = false;
            this.raster_path_group.Text = "_path_label";
            // 
            // Unofficial_lab
            // 
            this.Unofficial_lab.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.Unofficial_lab.Location = new Point(4, 474);
            this.Unofficial_lab.Name = "Unofficial_lab";
            this.Unofficial_lab.Size = new Size(292, 62);
            this.Unofficial_lab.TabIndex = 15;
            this.Unofficial_lab.Text = "label1";
            // 
            // Help_btn
            // 
            this.Help_btn.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.Help_btn.BackColor = SystemColors.ButtonFace;
            this.Help_btn.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.Help_btn.ForeColor = SystemColors.ControlText;
            this.Help_btn.Location = new Point(3, 444);
            this.Help_btn.Name = "Help_btn";
            this.Help_btn.Size = new Size(26, 23);
            this.Help_btn.TabIndex = 16;
            this.Help_btn.Text = "?";
            this.Help_btn.UseVisualStyleBackColor = false;
            this.Help_btn.Click += new EventHandler(this.Help_btn_OnClick);
            // 
            // WMS_tab
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(66, 76, 88);
            this.Controls.Add(this.Help_btn);
            this.Controls.Add(this.Unofficial_lab);
            this.Controls.Add(this.server_group);
            this.Controls.Add(this._params_grid);
            this.Controls.Add(this.height_edit);
            this.Controls.Add(this.width_edit);
            this.Controls.Add(this.insertInArea_btn);
            this.Controls.Add(this.insertMap_btn);
            this.Controls.Add(this.ImageFormats_list);
            this.Controls.Add(this.CoordinateSystems_list);
            this.Controls.Add(this.ServerCapabilities_tree);
            this.Controls.Add(this.getServices_btn);
            this.Controls.Add(this.raster_path_group);
            this.Name = "WMS_tab";
            this.Size = new Size(299, 544);
            this.Load += new EventHandler(this.WMS_tab_Load);
            this.server_group.ResumeLayout(false);
            this.raster_path_group.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
