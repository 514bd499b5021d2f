/*
 * Shows a dialog that asks a WFS server for its feature types, downloads the checked ones as GML
 * files and draws them. Choosing a server runs readTypes, which fills the type list from the
 * server's GetCapabilities answer. import reads the dialog through current and sends one
 * GetFeature request per checked type. It saves each answer under the maps folder, reads it with a
 * GMLReader and hands that reader to the shared drawer. Every close stores current() in State,
 * which a caller can pass back in as the next run's state.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml.Linq;
using DotSpatial.Projections;
using GIS;
using GIS.Dialog;
using GIS.Utils;
using GML;
using Library;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWGeo.ZWGis.WFS;

namespace ZWGIS.WFS
{
    /// <summary>
    /// Picks a WFS server, layers and area, and imports the features.
    /// Each checked feature type's GetFeature answer for the window, in the chosen projection, is saved under
    /// mapsPath and handed to the drawer; the features' data comes with it only when isPremium allows it.
    /// </summary>
    public class ZWWFS_Import_Form : Form
    {
        private ITextProvider _texts;
        private GisServers _servers;
        private Projections _projections;
        private GisImport_Log _log;
        /// <summary>
        /// Joined to each type's file name with nothing in between, so any folder separator must
        /// already end this path.
        /// </summary>
        private string _mapsPath;
        /// <summary>
        /// One drawer serves every imported type; import overwrites its reader, Path, log and
        /// Inverted before each Draw.
        /// </summary>
        private IWFSDrawer _drawer;

        private ComboBox server_list = new ComboBox { Location = new Point(12, 28), Width = 368, DropDownStyle = ComboBoxStyle.DropDownList };
        private CheckedListBox types_list = new CheckedListBox { Location = new Point(12, 76), Size = new Size(368, 100), CheckOnClick = true };
        private ComboBox projection_list = new ComboBox { Location = new Point(12, 204), Width = 368, DropDownStyle = ComboBoxStyle.DropDownList };
        /// <summary>
        /// Four boxes in a row, 94 pixels apart, holding minimum x, minimum y, maximum x and
        /// maximum y in that order, as viewWindow fills them and current reads them.
        /// </summary>
        private TextBox[] window_edits = Enumerable.Range(0, 4).Select(i => new TextBox { Location = new Point(12 + i * 94, 254), Width = 86 }).ToArray();
        private CheckBox data_check = new CheckBox { Location = new Point(12, 286), Width = 368 };
        private CheckBox inverted_check = new CheckBox { Location = new Point(12, 310), Width = 368 };
        private Button import_btn = new Button { Location = new Point(224, 344), Width = 75 };
        /// <summary>
        /// Its Cancel result closes the dialog without importing; as the CancelButton it also
        /// answers Escape.
        /// </summary>
        private Button close_btn = new Button { Location = new Point(305, 344), Width = 75, DialogResult = DialogResult.Cancel };

        public ZWWFS_Import_Form(ITextProvider texts, GisServers servers, Projections projections, ProjectionInfo activeCrs, GisImport_Log log, Gis_Import_dlg_state state, string mapsPath, IWFSDrawer drawer, bool isPremium)
        {
            _texts = texts;
            _servers = servers;
            _projections = projections;
            _log = log;
            _mapsPath = mapsPath;
            _drawer = drawer;

            Text = texts.get("IDS_WFS_Import_Title");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(392, 380);
            AcceptButton = import_btn;
            CancelButton = close_btn;
            Controls.AddRange(new Control[] {
                new Label { Location = new Point(12, 10), AutoSize = true, Text = texts.get("IDS_WFS_Import_Server_label") }, server_list,
                new Label { Location = new Point(12, 58), AutoSize = true, Text = texts.get("IDS_WFS_Import_Types_label") }, types_list,
                new Label { Location = new Point(12, 186), AutoSize = true, Text = texts.get("IDS_WFS_Import_Projection_label") }, projection_list,
                new Label { Location = new Point(12, 236), AutoSize = true, Text = texts.get("IDS_WFS_Import_Window_label") },
                data_check, inverted_check, import_btn, close_btn });
            Controls.AddRange(window_edits);
            data_check.Text = texts.get("IDS_WFS_Import_WithData_check");
            inverted_check.Text = texts.get("IDS_WFS_Import_Inverted_check");
            import_btn.Text = texts.get("IDS_WFS_Import_button");
            close_btn.Text = texts.get("IDS_Close");

            // A first run takes the drawing's system and the current view, asks for the data, and reads the
            // positions north first, as the servers give them for the EPSG systems asked for by URN.
            state = state ?? new Gis_Import_dlg_state
            {
                Projection = projections.Names.FirstOrDefault(n => activeCrs != null && projections.Code(n) == activeCrs.AuthorityCode),
                WithData = true,
                Inverted = true
            };
            // A saved projection name missing from the list leaves nothing selected, so the first
            // name is taken instead; an empty list stays unselected and import then refuses.
            projection_list.Items.AddRange(projections.Names.ToArray());
            projection_list.SelectedItem = state.Projection;
            if (projection_list.SelectedIndex < 0 && projection_list.Items.Count > 0)
                projection_list.SelectedIndex = 0;
            // With no saved window, the current view's extents fill the four boxes.
            double[] w = state.Window ?? viewWindow();
            for (int i = 0; i < 4; i++)
                window_edits[i].Text = w[i].ToString(CultureInfo.InvariantCulture);
            // Without premium the data box is greyed out and unchecked whatever the saved state
            // says, so current and import read WithData as false.
            data_check.Enabled = isPremium;
            data_check.Checked = isPremium && state.WithData;
            inverted_check.Checked = state.Inverted;

            // The handler is attached before the servers are added, so selecting one below loads
            // its types, and the loop after it can then check the saved layers among them.
            server_list.SelectedIndexChanged += (s, e) => readTypes();
            server_list.Items.AddRange(servers.ServersNames.ToArray());
            server_list.SelectedItem = state.Server;
            // A saved server not in the list leaves the index at -1; the first server is then
            // chosen, which also fires readTypes.
            if (server_list.SelectedIndex < 0 && server_list.Items.Count > 0)
                server_list.SelectedIndex = 0;
            // Only saved layer names that the chosen server still lists get checked; if readTypes
            // failed, the list is empty and nothing is checked.
            for (int i = 0; i < types_list.Items.Count; i++)
                types_list.SetItemChecked(i, state.Layers.Contains((string)types_list.Items[i]));

            import_btn.Click += (s, e) => import();
            // Runs on every close, including the one import causes by setting DialogResult, so
            // State holds the last choices.
            FormClosing += (s, e) => State = current();
        }

        /// <summary>
        /// The dialog's settings, passed in again on the next run.
        /// </summary>
        public Gis_Import_dlg_state State { get; private set; }

        /// <summary>
        /// Takes the centre minus and plus half the view's size: a view centred on (100, 50), 40
        /// wide and 20 high, gives 80, 40, 120, 60.
        /// </summary>
        private static double[] viewWindow()
        {
            ViewTableRecord v = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.GetCurrentView();
            return new[] { v.CenterPoint.X - v.Width / 2, v.CenterPoint.Y - v.Height / 2, v.CenterPoint.X + v.Width / 2, v.CenterPoint.Y + v.Height / 2 };
        }

        /// <summary>
        /// Appends the query with '&amp;' when the server's address already holds a query string,
        /// and with '?' otherwise.
        /// </summary>
        private string request(string server, string query)
        {
            string url = _servers.Servers[server];
            return url + (url.Contains("?") ? "&" : "?") + query;
        }

        /// <summary>
        /// Lists the feature types of the chosen server's GetCapabilities; a server that cannot be read lists none.
        /// </summary>
        private void readTypes()
        {
            // Cleared first, so a server that fails to answer leaves an empty list rather than the
            // previous server's types.
            types_list.Items.Clear();
            string server = (string)server_list.SelectedItem;
            try
            {
                // XDocument.Load fetches and parses the capabilities document straight from the
                // request URL.
                XElement root = XDocument.Load(request(server, "SERVICE=WFS&REQUEST=GetCapabilities&VERSION=2.0.0")).Root;
                // An OWS exception report as the root becomes an exception carrying its text, so
                // the catch below shows the server's message.
                if (root.Name.LocalName.EndsWith("ExceptionReport"))
                    throw new Exception(root.Value.Trim());
                // Each FeatureType's first Name child gives an item; a FeatureType without one
                // makes First throw before AddRange runs, so no types are listed.
                types_list.Items.AddRange(root.Descendants().Where(e => e.Name.LocalName == "FeatureType")
                    .Select(t => t.Elements().First(e => e.Name.LocalName == "Name").Value.Trim()).ToArray());
            }
            catch (Exception e)
            {
                _log.Exception(e);
                MessageBox.Show(string.Format(_texts.get("IDS_WFS_Import_ServerError"), server, e.Message), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// The window is null unless its four numbers give a minimum below the maximum.
        /// </summary>
        private Gis_Import_dlg_state current()
        {
            // A box that does not parse becomes NaN, which fails the window test below; for
            // example 10, 20, 30, 40 passes, while 30, 20, 10, 40 gives a null window because 30
            // is not below 10.
            double[] w = window_edits.Select(t => double.TryParse(t.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : double.NaN).ToArray();
            return new Gis_Import_dlg_state
            {
                Server = (string)server_list.SelectedItem,
                Layers = types_list.CheckedItems.Cast<string>().ToList(),
                Projection = (string)projection_list.SelectedItem,
                Window = w.Any(double.IsNaN) || w[0] >= w[2] || w[1] >= w[3] ? null : w,
                WithData = data_check.Checked,
                Inverted = inverted_check.Checked
            };
        }

        /// <summary>
        /// Downloads and draws each checked type; the dialog closes when all are drawn and stays open at the first
        /// that fails, whose error (a server's exception report with its text) is shown and logged.
        /// </summary>
        private void import()
        {
            Gis_Import_dlg_state s = current();
            // Nothing is requested until a type, a projection and a valid window are all given.
            if (s.Layers.Count == 0 || s.Projection == null || s.Window == null)
            {
                MessageBox.Show(_texts.get("IDS_WFS_Import_NoInput_warning"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The projection's numeric code, sent as an EPSG URN both as SRSNAME and as the box's
            // system.
            string srs = "urn:ogc:def:crs:EPSG::" + _projections.Code(s.Projection);
            // Inverted: the server gives its positions, and takes the box, as y, x.
            double[] w = s.Inverted ? new[] { s.Window[1], s.Window[0], s.Window[3], s.Window[2] } : s.Window;
            // The system URN becomes the box's fifth item, as in
            // 20,10,40,30,urn:ogc:def:crs:EPSG::<code>.
            string bbox = string.Join(",", w.Select(v => v.ToString(CultureInfo.InvariantCulture))) + "," + srs;
            Directory.CreateDirectory(_mapsPath);
            foreach (string type in s.Layers)
            {
                // A type named prefix:name is saved as prefix_name.gml, so no colon reaches the
                // file name; a type imported again replaces its file.
                string path = _mapsPath + type.Replace(':', '_') + ".gml";
                try
                {
                    // Only the type name is escaped; the system URN and the box go into the query
                    // as they are.
                    string url = request(s.Server, "SERVICE=WFS&REQUEST=GetFeature&VERSION=2.0.0&TYPENAMES=" + Uri.EscapeDataString(type) + "&SRSNAME=" + srs + "&BBOX=" + bbox);
                    _log.Print($"{DateTime.Now}: {url}");
                    using (WebClient client = new WebClient())
                        client.DownloadFile(url, path);
                    GMLReader reader = new GMLReader { WithData = s.WithData };
                    reader.Read(path);
                    _drawer.reader = reader;
                    _drawer.Path = path;
                    _drawer.log = _log;
                    _drawer.Inverted = s.Inverted;
                    // The data choice reaches the reader above and, for the advanced drawer, the
                    // drawer as well.
                    if (_drawer is AdvancedWFSDrawer advanced)
                        advanced.WithData = s.WithData;
                    _drawer.Draw();
                }
                catch (Exception e)
                {
                    _log.Exception(e);
                    MessageBox.Show(string.Format(_texts.get("IDS_WFS_Import_Error"), type, e.Message), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Types drawn before the failing one stay drawn, and their files stay on disk.
                    return;
                }
            }
            // Setting DialogResult on a modal form closes it, which also raises FormClosing and
            // stores State.
            DialogResult = DialogResult.OK;
        }
    }
}
