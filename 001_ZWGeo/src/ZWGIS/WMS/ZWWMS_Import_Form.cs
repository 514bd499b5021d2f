/*
 * Shows a dialog that picks a WMS server's layers, reference system, image format, map size and
 * window, then imports the map through ZWWMS_Importer. A server's capabilities live in a
 * configuration file: read asks the server and writes that file. load, which runs on every server
 * change, fills the lists from that file if it exists. selectedParams turns the dialog into
 * request parameters, or null when something is missing, and import hands them on. OnFormClosing
 * writes the choices into State, which is the same state object the caller passed in when one was
 * given.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DotSpatial.Projections;
using GIS;
using GIS.Dialog;
using GIS.Utils;
using Library;
using WMS;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGIS
{
    namespace WMS
    {
        /// <summary>
        /// Picks a WMS server, layers, image size and area, and imports the map. The server's
        /// capabilities are kept in its configuration file, so a server read before shows its
        /// layers at once; the choices are kept in State when the dialog closes.
        /// </summary>
        public class ZWWMS_Import_Form : Form
        {
            ITextProvider _texts;
            GisServers _servers;
            string _mapsPath;
            Projections _projections;
            GisImport_Log _log;
            /// <summary>
            /// Null until load finds the server's configuration file; while it is null,
            /// selectedParams refuses.
            /// </summary>
            WMSCapabilities _capabilities;
            ComboBox servers_list = new ComboBox { Location = new Point(12, 28), Width = 300, DropDownStyle = ComboBoxStyle.DropDownList };
            Button read_btn = new Button { Location = new Point(318, 26), Width = 110 };
            CheckedListBox layers_list = new CheckedListBox { Location = new Point(12, 76), Size = new Size(416, 112), CheckOnClick = true };
            ComboBox crs_list = new ComboBox { Location = new Point(12, 214), Width = 256, DropDownStyle = ComboBoxStyle.DropDownList };
            ComboBox format_list = new ComboBox { Location = new Point(278, 214), Width = 150, DropDownStyle = ComboBoxStyle.DropDownList };
            TextBox width_edit = new TextBox { Location = new Point(12, 264), Width = 80 };
            TextBox height_edit = new TextBox { Location = new Point(104, 264), Width = 80 };
            ComboBox size_list = new ComboBox { Location = new Point(278, 264), Width = 150, DropDownStyle = ComboBoxStyle.DropDownList };
            /// <summary>
            /// The top row holds minimum x and y, the bottom row maximum x and y; indexes 0 to 3
            /// are min x, min y, max x and max y wherever the window is read or written.
            /// </summary>
            TextBox[] window_edits = { new TextBox { Location = new Point(190, 22), Width = 105 }, new TextBox { Location = new Point(301, 22), Width = 105 },
                                       new TextBox { Location = new Point(190, 52), Width = 105 }, new TextBox { Location = new Point(301, 52), Width = 105 } };
            Button import_btn = new Button { Location = new Point(272, 394), Width = 75 };
            Button cancel_btn = new Button { Location = new Point(353, 394), Width = 75, DialogResult = DialogResult.Cancel };

            public ZWWMS_Import_Form(ITextProvider texts, GisServers servers, string mapsPath, Projections projections, ProjectionInfo activeCrs, List<int> imageSizes, GisImport_Log log, Gis_Import_dlg_state state)
            {
                _texts = texts;
                _servers = servers;
                _mapsPath = mapsPath;
                _projections = projections;
                _log = log;
                // When a state is given, this is that same object, so OnFormClosing's writes reach
                // the caller's instance.
                State = state ?? new Gis_Import_dlg_state();

                Text = texts.get("IDS_WMSImport_Title");
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MaximizeBox = MinimizeBox = false;
                StartPosition = FormStartPosition.CenterParent;
                ClientSize = new Size(440, 428);
                CancelButton = cancel_btn;
                GroupBox window_group = new GroupBox { Location = new Point(12, 296), Size = new Size(416, 86), Text = texts.get("IDS_WMSImport_Window_group") };
                window_group.Controls.AddRange(window_edits);
                window_group.Controls.AddRange(new Control[] {
                    new Label { Location = new Point(10, 25), AutoSize = true, Text = texts.get("IDS_WMSImport_Min_label") },
                    new Label { Location = new Point(10, 55), AutoSize = true, Text = texts.get("IDS_WMSImport_Max_label") } });
                Controls.AddRange(new Control[] {
                    label(12, 10, "IDS_server_group_label"), servers_list, read_btn,
                    label(12, 58, "IDS_WMSImport_Layers_label"), layers_list,
                    label(12, 196, "IDS_WMSImport_CRS_label"), crs_list, label(278, 196, "IDS_WMSImport_Format_label"), format_list,
                    label(12, 246, "IDS_WMSImport_MapSize_label"), width_edit, new Label { Location = new Point(94, 267), AutoSize = true, Text = "x" }, height_edit,
                    label(278, 246, "IDS_WMSImport_ImageSize_label"), size_list,
                    window_group, import_btn, cancel_btn });
                read_btn.Text = texts.get("IDS_GetServices_btn_label");
                import_btn.Text = texts.get("IDS_WMSImport_Import_button");
                cancel_btn.Text = texts.get("IDS_Btn_Cancel");

                crs_list.Items.AddRange(projections.Names.ToArray());
                // The saved code wins, then the drawing's system, then 0. When no listed name has
                // the code, FirstOrDefault gives null and no CRS is selected, which also stops
                // load from filling the window.
                int epsg = State.EPSG != 0 ? State.EPSG : activeCrs == null ? 0 : activeCrs.AuthorityCode;
                crs_list.SelectedItem = projections.Names.FirstOrDefault(n => projections.Code(n) == epsg);
                // Cast to object because Items.AddRange takes an object array.
                size_list.Items.AddRange(imageSizes.Cast<object>().ToArray());
                // A saved size that is not offered falls back to the largest: with sizes 1024,
                // 2048 and 4096 and a saved 3000, 4096 is chosen; an empty list gives 0.
                size_list.SelectedItem = imageSizes.Contains(State.ImageSize) ? State.ImageSize : imageSizes.DefaultIfEmpty().Max();
                // A zero size, unset or unparsed, shows as empty, which lets load fill it from the
                // capabilities.
                width_edit.Text = State.Width > 0 ? State.Width.ToString() : "";
                height_edit.Text = State.Height > 0 ? State.Height.ToString() : "";
                // No saved window leaves all four boxes empty, again so that load can fill them.
                for (int i = 0; State.Window != null && i < 4; i++)
                    window_edits[i].Text = State.Window[i].ToString(CultureInfo.InvariantCulture);

                // Attached before the servers are added, so the selection below runs load once the
                // size and window boxes already hold their saved values; load fills only what is
                // still empty.
                servers_list.SelectedIndexChanged += (s, e) => load();
                read_btn.Click += (s, e) => read();
                import_btn.Click += (s, e) => import();
                servers_list.Items.AddRange(servers.ServersNames.ToArray());
                // With no servers nothing is selected and load does not run, leaving _capabilities
                // null.
                servers_list.SelectedItem = servers.ServersNames.Contains(State.Server) ? State.Server : servers.ServersNames.FirstOrDefault();
            }

            /// <summary>
            /// The dialog's settings, passed in again on the next run.
            /// </summary>
            public Gis_Import_dlg_state State { get; }

            Label label(int x, int y, string id)
            {
                return new Label { Location = new Point(x, y), AutoSize = true, Text = _texts.get(id) };
            }

            /// <summary>
            /// Evaluated on each use, so it names the file of the server selected at that moment.
            /// </summary>
            string configurationPath => _servers.ConfigurationPath((string)servers_list.SelectedItem);

            /// <summary>
            /// Saves the server's capabilities in its configuration file and shows them.
            /// </summary>
            void read()
            {
                if (servers_list.SelectedItem == null)
                    return;
                // Writes the server's capabilities to the configuration file; the log goes by
                // reference, so the provider may replace the instance this dialog logs to.
                new global::WMS.Model.WMSConfigProvider().Get(_servers.Servers[(string)servers_list.SelectedItem], configurationPath, ref _log);
                load();
            }

            /// <summary>
            /// Shows the layers and formats of the saved capabilities, the kept choices checked; the
            /// map size and window, when empty, from the server's largest image and its layers' box.
            /// </summary>
            void load()
            {
                // Cleared first, so a server with no saved file shows nothing and import refuses
                // until read is run.
                _capabilities = null;
                layers_list.Items.Clear();
                format_list.Items.Clear();
                if (!File.Exists(configurationPath))
                    return;
                // Parsed from the saved file, with the server's address passed along.
                _capabilities = WMSCapabilitiesReader.Read(_servers.Servers[(string)servers_list.SelectedItem], configurationPath);
                for (int i = 0; i < _capabilities.Layers.Count; i++)
                    layers_list.Items.Add(_capabilities.Layers[i].Title, State.Layers.Contains(_capabilities.Layers[i].Title));
                format_list.Items.AddRange(_capabilities.ImagesFormats.Names.ToArray());
                // Keeps the saved format if the server still offers it, otherwise takes the first.
                format_list.SelectedItem = _capabilities.ImagesFormats.Names.Contains(State.Format) ? State.Format : _capabilities.ImagesFormats.Names.FirstOrDefault();
                // Only an empty side is filled, so saved or typed sizes survive a server change.
                if (width_edit.Text == "" && _capabilities.Width != null)
                    width_edit.Text = _capabilities.Width.Value();
                if (height_edit.Text == "" && _capabilities.Height != null)
                    height_edit.Text = _capabilities.Height.Value();
                // The window is filled only when all four boxes are empty and a CRS is chosen,
                // from the layers' box in that system.
                if (window_edits.All(t => t.Text == "") && crs_list.SelectedItem != null)
                {
                    try
                    {
                        // Layers.Size is asked for the box in EPSG:<code>; a KeyNotFoundException
                        // from it leaves the boxes empty.
                        var box = _capabilities.Layers.Size("EPSG:" + _projections.Code((string)crs_list.SelectedItem));
                        double[] v = { box.Min.X, box.Min.Y, box.Max.X, box.Max.Y };
                        for (int i = 0; i < 4; i++)
                            window_edits[i].Text = v[i].ToString(CultureInfo.InvariantCulture);
                    }
                    catch (KeyNotFoundException)
                    {
                    }
                }
            }

            /// <summary>
            /// Null when any box fails to parse; the check that each minimum is below its maximum
            /// is left to selectedParams.
            /// </summary>
            double[] window()
            {
                double[] v = new double[4];
                for (int i = 0; i < 4; i++)
                    if (!double.TryParse(window_edits[i].Text, NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]))
                        return null;
                return v;
            }

            /// <summary>
            /// Null unless a layer, the CRS, the format, both map sides and a window with its minimum
            /// below its maximum are given.
            /// </summary>
            WMS_SelectedParams selectedParams()
            {
                double[] w = window();
                // Every input must be present and valid: for example, width 0, a non-numeric
                // height, or a window whose minimum x equals its maximum x gives null.
                if (_capabilities == null || layers_list.CheckedItems.Count == 0 || crs_list.SelectedItem == null || format_list.SelectedItem == null
                    || !int.TryParse(width_edit.Text, out int width) || width < 1 || !int.TryParse(height_edit.Text, out int height) || height < 1
                    || w == null || w[0] >= w[2] || w[1] >= w[3])
                    return null;
                // The chosen format's image carries the map size to the importer through W and H.
                WMSImage image = _capabilities.ImagesFormats[(string)format_list.SelectedItem];
                image.W = width;
                image.H = height;
                return new WMS_SelectedParams
                {
                    Capabilities = _capabilities,
                    Layers = _capabilities.Layers.Select(layers_list.CheckedItems.Cast<string>().ToList()),
                    Styles = new WMSStyles(),
                    Image = image,
                    CRS = new WMSEPSG_fixed(_capabilities.Version, ProjectionInfo.FromEpsgCode(_projections.Code((string)crs_list.SelectedItem))),
                    Range = new BBox(w[0], w[1], w[2], w[3])
                };
            }

            /// <summary>
            /// Imports the map in pieces of at most the chosen image size and closes the dialog.
            /// </summary>
            void import()
            {
                WMS_SelectedParams p = selectedParams();
                if (p == null)
                {
                    MessageBox.Show(_texts.get("IDS_WMSImport_Incomplete"), Text);
                    return;
                }
                // Only the chosen size is passed, so it is the largest the importer splits by: a
                // map 3000 pixels along its longer side, with size 1024, becomes 3 pieces along
                // that side.
                var importer = new ZWWMS_Importer(p, _mapsPath, new List<int> { (int)size_list.SelectedItem }, _log);
                // Pieces are imported only after a successful split; the dialog closes either way.
                if (importer.Initialize() == ErrorStatus.OK)
                    importer.Evaluate();
                DialogResult = DialogResult.OK;
            }

            /// <summary>
            /// Runs on every close, Cancel included, so State keeps the last inputs whether or not
            /// anything was imported.
            /// </summary>
            protected override void OnFormClosing(FormClosingEventArgs e)
            {
                State.Server = (string)servers_list.SelectedItem;
                State.Layers = layers_list.CheckedItems.Cast<string>().ToList();
                State.EPSG = crs_list.SelectedItem == null ? 0 : _projections.Code((string)crs_list.SelectedItem);
                State.Format = (string)format_list.SelectedItem;
                // A side that does not parse is stored as 0, which the next run shows as empty.
                int.TryParse(width_edit.Text, out int width);
                int.TryParse(height_edit.Text, out int height);
                State.Width = width;
                State.Height = height;
                // 0 when no size is selected, which the next run replaces with the largest size
                // offered.
                State.ImageSize = size_list.SelectedItem == null ? 0 : (int)size_list.SelectedItem;
                // Null when any box fails to parse, so the next run leaves all four boxes empty.
                State.Window = window();
                base.OnFormClosing(e);
            }
        }
    }
}
