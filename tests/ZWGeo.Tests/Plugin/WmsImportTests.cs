/*
 * Exercises the WMS import path end to end against a local map Server on a free port and a drawing
 * with the plug-in loaded. The import form reads the server's capabilities, splits the chosen
 * window into pieces no larger than the picked image size, and inserts each piece as a tagged
 * raster image. The importer reports a service exception once, stops, and leaves no file or image
 * behind. Diagnostics save the capabilities and log the server's answers. Tests find the inserted
 * images by parsing the drawing's LIST output with Images.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DotSpatial.Projections;
using GIS.Dialog;
using GIS.Model;
using GIS.Utils;
using MapServer;
using WMS;
using Xunit;
using ZWGIS.WMS;
using ZWLibrary;
using ZWMS;
using ZwSoft.ZwCAD.Runtime;
using Exception = System.Exception;

namespace ZWGeo.Tests.Plugin
{
    public class WmsImportTests
    {
        /// <summary>
        /// Logger that keeps every printed message in order, so a test can check the last line or
        /// search all of them.
        /// </summary>
        sealed class Lines : Library.Logger
        {
            public readonly List<string> All = new List<string>();
            public override void Print(string message) => All.Add(message);
        }

        /// <summary>
        /// Asks the system for an unused loopback port by binding port 0. The listener is stopped
        /// again so that Server, or a request that should fail, can use the number.
        /// </summary>
        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Each call makes a fresh temp folder with a random name. The trailing "/" lets callers
        /// append file names directly.
        /// </summary>
        static string NewFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "zwgeo-wmsimport-" + Guid.NewGuid().ToString("N"))).FullName + "/";

        /// <summary>
        /// Each match gives the handle, file, origin and axis lengths of one unrotated raster
        /// image. The pattern only accepts an origin with z 0, u along x and v along y, so other
        /// images are not returned. The list keeps the order of the LIST output.
        /// </summary>
        static List<(string Handle, string File, double X, double Y, double U, double V)> Images(Drawing d) =>
            Regex.Matches(d.Run("LIST"), @"(\w+) RasterImage .* file=(\S+) origin=([-\d.]+),([-\d.]+),0 u=([\d.]+),0,0 v=0,([\d.]+),0").Cast<Match>()
                .Select(m => (m.Groups[1].Value, m.Groups[2].Value, double.Parse(m.Groups[3].Value), double.Parse(m.Groups[4].Value), double.Parse(m.Groups[5].Value), double.Parse(m.Groups[6].Value))).ToList();

        /// <summary>
        /// Reads a non-public instance field of the form by reflection, so tests can reach its
        /// controls without public accessors.
        /// </summary>
        static T Field<T>(Form f, string name) => (T)f.GetType().GetField(name, (System.Reflection.BindingFlags)36).GetValue(f);

        /// <summary>
        /// ShowDialog blocks in its own message loop, so the steps run from a one-shot Timer tick
        /// on that same UI thread while the dialog is open. The form is closed if the steps set no
        /// result, so a failing step cannot leave the test hanging. Any exception is rethrown after
        /// the dialog returns, keeping its original stack trace.
        /// </summary>
        static DialogResult ShowDialog(Form f, Action steps)
        {
            Exception error = null;
            var t = new Timer { Interval = 10 };
            t.Tick += (s, e) =>
            {
                // Stopped first so the steps run once even if they pump messages or take longer
                // than the interval.
                t.Stop();
                try { steps(); }
                catch (Exception x) { error = x; }
                finally { if (f.DialogResult == DialogResult.None) f.Close(); }
            };
            t.Start();
            DialogResult r = f.ShowDialog();
            t.Dispose();
            if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            return r;
        }

        /// <summary>
        /// Builds fixed parameters for WMS 1.3.0 at the local server, with EPSG:2180, layers siatka
        /// and narozniki, and no styles. The range is about 85.052 units wide and 42.1429 units
        /// tall.
        /// </summary>
        static WMS_SelectedParams TestWmsParams(Server server, WMSImage image)
        {
            var cap = new WMSCapabilities { Server = new WMSServer(server.Url + "wms"), Version = new WMS_Ver1_3_0() };
            var layers = new WMSLayers(new WMSLayer("siatka"));
            layers.Add(new WMSLayer("narozniki"));
            return new WMS_SelectedParams
            {
                Capabilities = cap, Image = image, Layers = layers, Styles = new WMSStyles(),
                CRS = new WMSEPSG_fixed(cap.Version, ProjectionInfo.FromEpsgCode(2180)),
                Range = new BBox(5790017.41, 5531623.565, 5790102.462, 5531665.7079)
            };
        }

        [Fact]
        public void ImportForm_ReadsTheServer_ImportsTheWindowInPiecesOfTheChosenSize_AndOpensAgainAsLeft()
        {
            // Each test gets its own server list, configuration list and maps folder, so saved
            // capabilities never leak between runs.
            string config = NewFolder();
            using (var server = new Server(FreePort()))
            using (var d = new Drawing(withPlugin: true))
            {
                WMSPrinter._printer = new ZWMS_Printer();
                // Tab-separated lines: a server name with its URL, then the same name with the
                // file its capabilities are saved to.
                File.WriteAllText(config + "WMSServers.cfg", "Lokalny\t" + server.Url + "wms\n");
                File.WriteAllText(config + "Configurations.cfg", "Lokalny\tlokalny.xml\n");
                // The active CRS decides which entry the form preselects in crs_list.
                ZW_CRS.ActiveCRS.CRS = ProjectionInfo.FromEpsgCode(2180);
                // Init's steps after the licence check, with the servers of this list and a maps folder of its own.
                Func<Gis_Import_dlg_state, ZWWMS_Import_Form> form = state => new ZWWMS_Import_Form(new global::WMS.WMS_Text(), new WMSServers(config + "WMSServers.cfg", config + "Configurations.cfg", config),
                    config + @"Maps\", GIS.CRC.NamedProjections.Read(ZWGeoApp.NamedProjectionsPath), ZW_CRS.ActiveCRS.CRS, new WMS_ImagesSizesRepo().Sizes(), new GisImport_Log(new Logger_Command(), ""), state);
                // A null state opens the form with defaults. Passing f.State later reopens it as
                // it was left.
                var f = form(null);
                var layers = Field<CheckedListBox>(f, "layers_list");
                var window = Field<TextBox[]>(f, "window_edits");

                Assert.Equal(DialogResult.OK, ShowDialog(f, () =>
                {
                    Assert.Empty(layers.Items);
                    Field<Button>(f, "read_btn").PerformClick();
                    // Reading saves the capabilities to the configuration file named for this
                    // server.
                    Assert.True(File.Exists(config + "lokalny.xml"));
                    Assert.Equal(new[] { "Tło", "Siatka kilometrowa", "Współrzędne narożników" }, layers.Items.Cast<string>());
                    Assert.Equal("Układ 1992 (EPSG:2180)", Field<ComboBox>(f, "crs_list").SelectedItem);
                    Assert.Equal(4096, Field<ComboBox>(f, "size_list").SelectedItem);
                    // The default window spans all the layers' extents.
                    Assert.Equal(new[] { "100000", "100000", "880000", "910000" }, window.Select(t => t.Text));

                    // Nothing checked: the dialog says what is missing and stays open.
                    int boxes = d.MessageBoxes;
                    Field<Button>(f, "import_btn").PerformClick();
                    Assert.Equal(DialogResult.None, f.DialogResult);
                    Assert.Equal(boxes + 1, d.MessageBoxes);

                    // Only the second and third layers are checked, so the request lists
                    // siatka,narozniki.
                    layers.SetItemChecked(1, true);
                    layers.SetItemChecked(2, true);
                    Field<TextBox>(f, "width_edit").Text = "3000";
                    Field<ComboBox>(f, "size_list").SelectedItem = 1024;
                    // ToList forces the lazy Select to run, which is what sets the four window
                    // edits.
                    new[] { "500000", "500000", "500300", "500150" }.Select((v, i) => window[i].Text = v).ToList();
                    Field<Button>(f, "import_btn").PerformClick();
                }));

                // 300 by 150 units at 10 pixels a unit (3000 pixels on the longer side) in pieces of at
                // most 1024 pixels: 3 by 2 pieces of 100 by 75 units, 1000 by 750 pixels each.
                Assert.Contains(string.Format(ZWMS.WMS_Text.Get("IDS_WMSImport_Pieces"), 6, 1000, 750), d.Output);
                // The pieces run row by row from the lower left. For i = 4, x = 500000 + 4 % 3 *
                // 100 = 500100 and y = 500000 + 4 / 3 * 75 = 500075.
                var images = Images(d);
                Assert.Equal(6, images.Count);
                Assert.Equal(Enumerable.Range(0, 6).Select(i => (500000.0 + i % 3 * 100, 500000.0 + i / 3 * 75, 100.0, 75.0)), images.Select(i => (i.X, i.Y, i.U, i.V)));
                foreach (var i in images)
                    using (var bmp = new Bitmap(i.File.Replace('\\', '/')))
                        Assert.Equal(new Size(1000, 750), bmp.Size);
                // The request URL is the second value of the image's marker xdata.
                string request = d.Read<ZwSoft.ZwCAD.DatabaseServices.RasterImage, string>(images[4].Handle, img => (string)XData.Get(img, ZWMS_Map_Marker.TAG).AsArray()[1].Value);
                // Piece 4 covers x 500100..500200 and y 500075..500150. The BBOX lists the y range
                // first: 500075,500100, then 500150,500200.
                Assert.Equal(server.Url + "wms?SERVICE=WMS&REQUEST=GetMap&VERSION=1.3.0&FORMAT=image/png&WIDTH=1000&HEIGHT=750&LAYERS=siatka,narozniki&CRS=EPSG:2180&BBOX=500075,500100,500150,500200&STYLES=", request);

                // The height stays at its 4096 default because only the width edit was changed.
                Assert.Equal((2180, "png", 3000, 4096, 1024), (f.State.EPSG, f.State.Format, f.State.Width, f.State.Height, f.State.ImageSize));

                // The next run opens as this one was left, its layers from the saved capabilities alone.
                server.Dispose();
                var again = form(f.State);
                Assert.Equal(new[] { "Siatka kilometrowa", "Współrzędne narożników" }, Field<CheckedListBox>(again, "layers_list").CheckedItems.Cast<string>());
                Assert.Equal(new[] { "500000", "500000", "500300", "500150" }, Field<TextBox[]>(again, "window_edits").Select(t => t.Text));
                again.Dispose();
            }
            Directory.Delete(config, true);
        }

        [Fact]
        public void Importer_TestWMSRequestAtTheStandIn_InsertsTwoTaggedPieces_AndRefusesAnEmptyWindow()
        {
            using (var server = new Server(FreePort()))
            using (var d = new Drawing(withPlugin: true))
            {
                WMSPrinter._printer = new ZWMS_Printer();
                string path = NewFolder();
                var p = TestWmsParams(server, new WMSPng(4096, 2152));
                // Only 2048 is offered as a piece size.
                var imp = new ZWWMS_Importer(p, path.TrimEnd('/'), new List<int> { 2048 }, new GisImport_Log(new Logger_Command(), "TestWMS"));
                Assert.Equal(ErrorStatus.OK, imp.Initialize());
                imp.Evaluate();

                // 85.052 by 42.1429 units, 4096 pixels on the longer side: two pieces of 2048 by 2030 pixels.
                var images = Images(d);
                Assert.Equal(2, images.Count);
                // The range is 85.052 wide, so 4096 pixels make about 48.16 pixels a unit. The
                // height of 42.1429 units becomes about 2030 pixels. The second piece starts half
                // the width on: 5790017.41 + 42.526 = 5790059.936.
                Assert.Equal(5790017.41, images[0].X, 6);
                Assert.Equal(5790059.936, images[1].X, 6);
                Assert.All(images, i => Assert.StartsWith(path.TrimEnd('/'), i.File));
                using (var bmp = new Bitmap(images[1].File.Replace('\\', '/')))
                    Assert.Equal(new Size(2048, 2030), bmp.Size);

                // A window of zero width is refused before anything is requested.
                p.Range = new BBox(10, 10, 10, 20);
                Assert.Equal(ErrorStatus.InvalidInput, new ZWWMS_Importer(p, path, new List<int> { 2048 }, null).Initialize());
                // Layers are emptied while the range is still zero-width, yet the result is
                // NotInitializedYet. So the missing-layers check comes before the range check.
                p.Layers = new WMSLayers();
                Assert.Equal(ErrorStatus.NotInitializedYet, new ZWWMS_Importer(p, path, new List<int> { 2048 }, null).Initialize());
                Directory.Delete(path, true);
            }
        }

        [Fact]
        public void Importer_WhenTheServerAnswersAServiceException_StopsAtTheFirstPiece_LeavingNoFileAndNoImage()
        {
            using (var server = new Server(FreePort()))
            using (var d = new Drawing(withPlugin: true))
            {
                WMSPrinter._printer = new ZWMS_Printer();
                string path = NewFolder();
                // Pieces of at most 1024 pixels would make several requests if the first did not
                // fail.
                var imp = new ZWWMS_Importer(TestWmsParams(server, new WMSTiff(4096, 2152)), path, new List<int> { 1024 }, new GisImport_Log(new Logger_Command(), "TestWMS"));
                int start = d.Output.Length;
                imp.Initialize();
                imp.Evaluate();

                string output = d.Output.Substring(start);
                // Exactly one match shows that no request is made after the first failed piece.
                Assert.Single(Regex.Matches(output, "Unknown FORMAT: image/tiff"));
                Assert.Contains(string.Format(ZWMS.WMS_Text.Get("IDS_WMSImport_Failed"), ErrorStatus.FileContainsNasty), output);
                Assert.Empty(Directory.GetFiles(path));
                Assert.Empty(Images(d));
                Directory.Delete(path, true);
            }
        }

        [Fact]
        public void DiagClasses_AtTheStandIn_SaveTheCapabilities_ReportTheAnswers_AndReadTheShippedLists()
        {
            string folder = NewFolder();
            var lines = new Lines();
            var log = new GisImport_Log(lines, "WMS_Diag_cmd");
            using (var server = new Server(FreePort()))
            {
                // Get downloads the capabilities from the URL and saves them to the given path,
                // logging failures through the ref log.
                IGisConfigProvider repo = new global::WMS.Model.WMSConfigProvider();
                repo.Get(server.Url + "wms", folder + @"WMS_Diag\WMS_Diag.xml", ref log);
                Assert.Contains("Mapa testowa ZWGeo", File.ReadAllText(folder + "WMS_Diag/WMS_Diag.xml"));
                // Nothing listens on a fresh free port, so the request fails. No file is written,
                // and the exception is logged with the log's prefix.
                repo.Get("http://127.0.0.1:" + FreePort() + "/wms", folder + "dead.xml", ref log);
                Assert.False(File.Exists(folder + "dead.xml"));
                Assert.Contains(lines.All, l => l.StartsWith("WMS_Diag_cmd: System.Net.WebException"));

                var importer = new ZWGeoGis.WMS_Importer(new List<int>(2048), log);
                // A hand-built GetMap request for a 10 by 10 PNG of the tlo layer. The log should
                // report the downloaded size.
                importer.Request = new ZWGeoGis.WFS_Request_Fixed(server.Url + "wms", "?SERVICE=WMS&REQUEST=GetMap&VERSION=1.3.0&LAYERS=tlo&STYLES=&CRS=EPSG:2180&BBOX=0,0,10,10&WIDTH=10&HEIGHT=10&FORMAT=image/png");
                importer.Evaluate();
                Assert.Matches(string.Format(ZWMS.WMS_Text.Get("IDS_WMSImport_Downloaded"), @"\d+"), lines.All.Last());
                // An unknown layer makes the server's error reach the log as a SystemException
                // naming the layer.
                importer.Request = new ZWGeoGis.WFS_Request_Fixed(server.Url + "wms", "?SERVICE=WMS&REQUEST=GetMap&LAYERS=budynki");
                importer.Evaluate();
                Assert.Equal("WMS_Diag_cmd: System.SystemException: Unknown layer: budynki", lines.All.Last());
            }

            // Checks the image sizes and the server list as they ship with the plug-in.
            Assert.Equal(new List<int> { 1024, 2048, 4096 }, new WMS_ImagesSizesRepo().Sizes());
            GIS.GisServers servers = WMS_Import_cmd.servers;
            Assert.EndsWith(@"Configuration\WMSServers.cfg", servers.Path);
            Assert.Equal(new[] { "WMS lokalny" }, servers.ServersNames);
            Assert.EndsWith(@"Configuration\WMS_lokalny.xml", servers.ConfigurationPath("WMS lokalny"));
            // A name missing from the list still gets a configuration path in the Configuration
            // folder named after it.
            Assert.EndsWith(@"Configuration\Inny.xml", servers.ConfigurationPath("Inny"));
            Directory.Delete(folder, true);
        }
    }
}
