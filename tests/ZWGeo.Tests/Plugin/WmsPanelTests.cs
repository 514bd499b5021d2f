/*
 * Tests the WMS tab, the map and area commands, and what happens when tagged map images are
 * erased. All of it runs against a local map Server and a drawing with the plug-in. Maps sets up
 * one fixture per test: server, drawing, temp maps folder, and a form hosting the tab. Params
 * reads the server's capabilities through the tab and returns the parameters it builds. The
 * MapCommand and AreaCommand subclasses expose the protected steps, so a test can call
 * askForParams and then evaluate on scripted input and inspect the inserted image.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using MapServer;
using WMS;
using Xunit;
using ZWLibrary;
using ZWMS;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGeo.Tests.Plugin
{
    public class WmsPanelTests
    {
        /// <summary>The map commands behind the licence check: their own steps after Init's check.</summary>
        class MapCommand : WMS_Map_cmd
        {
            /// <summary>
            /// Exposes the protected asking and evaluating steps, and the image that evaluate
            /// inserts.
            /// </summary>
            public MapCommand(WMS_SelectedParams p) : base(p) { }
            public ErrorStatus AskForParams() => askForParams();
            public ErrorStatus Evaluate() => evaluate();
            public ObjectId Image => _img.ObjectId;
        }

        class AreaCommand : WMS_Area_cmd
        {
            public AreaCommand(WMS_SelectedParams p) : base(p) { }
            public ErrorStatus AskForParams() => askForParams();
            public ErrorStatus Evaluate() => evaluate();
            public ObjectId Image => _img.ObjectId;
        }

        /// <summary>
        /// The WMS module is initialized once per process and shared by every Maps instance and
        /// test.
        /// </summary>
        static bool _moduleStarted;

        /// <summary>
        /// The map-server stand-in on a free port, a drawing with the plug-in, the WMS module started as
        /// ZWGeo_Module.Initialize starts it after the licence check, and the WMS tab shown in a form.
        /// While AnswerYes is set, a message box is answered Yes.
        /// </summary>
        sealed class Maps : IDisposable
        {
            public readonly Server Server;
            public readonly Drawing D;
            public readonly string Folder = Path.Combine(Path.GetTempPath(), "zwgeo-maps-" + Guid.NewGuid().ToString("N")) + "/";
            public readonly Form Form = new Form { Size = new Size(320, 600) };
            public WMS_tab Tab;
            public bool AnswerYes;

            public Maps()
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Server = new Server(port);
                // The answer is read each time a message box asks, so a test can switch AnswerYes
                // partway through. Null leaves the box unanswered with Yes.
                D = new Drawing(withPlugin: true) { Answer = f => AnswerYes ? "Yes" : null };
                Directory.CreateDirectory(Folder);
                if (!_moduleStarted)
                    ZWMS_Module.Initialize(new ZWGeo_Txt(), new GIS.Utils.GisImport_Log(new Library.Logger_Debug(), "WMS"));
                _moduleStarted = true;
            }

            /// <summary>
            /// Searches the whole tab, nested controls included, and takes the first control with
            /// that name.
            /// </summary>
            public T Find<T>(string name) where T : Control => (T)Tab.Controls.Find(name, true)[0];

            public void ShowTab()
            {
                Tab = new WMS_tab();
                Form.Controls.Add(Tab);
                Form.Show();
            }

            /// <summary>The tab pointed at the stand-in, its capabilities read, and the parameters it builds.</summary>
            public WMS_SelectedParams Params(string width, string height)
            {
                ShowTab();
                Find<ComboBox>("servers_list").Text = Server.Url + "wms";
                Find<Button>("getServices_btn").PerformClick();
                Find<RichTextBox>("width_edit").Text = width;
                Find<RichTextBox>("height_edit").Text = height;
                // SelectedParams is private, so it is called by reflection. It returns the
                // parameters for the checked layers and the current edits.
                return (WMS_SelectedParams)typeof(WMS_tab).GetMethod("SelectedParams", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Tab, null);
            }

            public string[] Files => Directory.GetFiles(Folder);

            public void Dispose()
            {
                // The form goes first so the tab stops using the drawing before the drawing, the
                // server and the folder are released.
                Form.Dispose();
                D.Dispose();
                Server.Dispose();
                Directory.Delete(Folder, true);
            }
        }

        [Fact]
        public void Tab_ReadsTheServer_ZoomsToItsLayers_AndBuildsTheParamsOfTheCheckedOnes()
        {
            using (var m = new Maps())
            {
                // The saved maps folder is shown by a new tab with a backslash appended.
                new ZWMS_ActiveDocument().SaveLocalization("/tmp/mapy");
                m.ShowTab();
                Assert.Equal("/tmp/mapy\\", m.Find<RichTextBox>("_mapsLocalization_edit").Text);

                // The bracketed prompt is no server: nothing is read.
                var tree = m.Find<TreeView>("ServerCapabilities_tree");
                // The server box still holds its bracketed prompt at this point.
                m.Find<Button>("getServices_btn").PerformClick();
                Assert.Equal(0, tree.Nodes.Count);

                m.Find<ComboBox>("servers_list").Text = m.Server.Url + "wms";
                m.Find<Button>("getServices_btn").PerformClick();
                Assert.Equal(new[] { "Tło", "Siatka kilometrowa", "Współrzędne narożników" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(new[] { "EPSG:2180", "EPSG:4326" }, m.Find<ComboBox>("CoordinateSystems_list").Items.Cast<string>());
                Assert.Equal(new[] { "png", "jpeg", "gif" }, m.Find<ComboBox>("ImageFormats_list").Items.Cast<string>());
                Assert.Equal("4096", m.Find<RichTextBox>("width_edit").Text);
                // The view shows the box around all the layers' boxes (x 100000..880000, y 100000..910000).
                ViewTableRecord view = m.D.Session.Document.Editor.GetCurrentView();
                // Centre ((100000 + 880000) / 2, (100000 + 910000) / 2) = (490000, 505000), and
                // the width is the x extent, 880000 - 100000.
                Assert.Equal(new Point2d(490000, 505000), view.CenterPoint);
                Assert.Equal(780000, view.Width);

                // Unchecking the first layer, Tło, leaves siatka and narozniki in the request.
                tree.Nodes[0].Nodes[0].Checked = false;
                m.Find<ComboBox>("ImageFormats_list").SelectedItem = "jpeg";
                m.Find<RichTextBox>("height_edit").Text = "2000";
                var p = (WMS_SelectedParams)typeof(WMS_tab).GetMethod("SelectedParams", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m.Tab, null);

                Assert.True(p.IsInitialized());
                Assert.Equal(m.Server.Url + "wms", p.Server.ToString());
                Assert.Equal("LAYERS=siatka,narozniki", p.Layers.ToString());
                Assert.Equal("CRS=EPSG:2180", p.CRS.ToString());
                Assert.Equal("FORMAT=image/jpeg&WIDTH=4096&HEIGHT=2000", p.Image.ToString());
                Assert.Equal("STYLES=", p.Styles.ToString());
                // Only the checked layers limit the map: siatka 400000..800000 x 300000..700000 and narozniki 100000..500000.
                Assert.Equal(new System.Windows.Point(100000, 100000), p.Range.MinPoint);
                Assert.Equal(new System.Windows.Point(800000, 700000), p.Range.MaxPoint);
            }
        }

        [Fact]
        public void Map_ByTwoCorners_AsksAgainOutsideTheService_AndInsertsTheTaggedImageOfTheBox()
        {
            using (var m = new Maps())
            {
                var cmd = new MapCommand(m.Params("1000", "800"));
                cmd.SetMapLocalization(m.Folder);
                int start = m.D.Output.Length;
                // Base 0,0 is outside the service and is asked again, then accepted at
                // 500200,500100. Corner 50,50 is also outside and asked again, then accepted at
                // 500000,500000. That gives two prompts of each kind. The box is 500000..500200 by
                // 500000..500100 whichever corner comes first.
                m.D.Input("0,0", "500200,500100", "50,50", "500000,500000");
                Assert.Equal(ErrorStatus.OK, cmd.AskForParams());
                string asked = m.D.Output.Substring(start);
                Assert.Contains(ZWMS.WMS_Text.Get("IDS_Map_cmd_pointoutside_warning"), asked);
                Assert.Contains("<100000 100000;880000 910000>", asked);
                Assert.Equal(2, asked.Split(new[] { ZWMS.WMS_Text.Get("IDS_Map_cmd_base_prompt") }, StringSplitOptions.None).Length - 1);
                Assert.Equal(2, asked.Split(new[] { ZWMS.WMS_Text.Get("IDS_Map_cmd_corner_prompt") }, StringSplitOptions.None).Length - 1);

                Assert.Equal(ErrorStatus.OK, cmd.Evaluate());

                // The longer side, 200 units, takes the 1000 pixels of the width: 5 pixels a unit.
                string file = Assert.Single(m.Files);
                using (var bmp = new Bitmap(file))
                    Assert.Equal(new Size(1000, 500), bmp.Size);
                using (Transaction tr = m.D.Db.TransactionManager.StartTransaction())
                {
                    var img = (RasterImage)tr.GetObject(cmd.Image, OpenMode.ForRead);
                    var def = (RasterImageDef)tr.GetObject(img.ImageDefId, OpenMode.ForRead);
                    Assert.Equal(file, def.ActiveFileName);
                    Assert.Equal(new Point3d(500000, 500000, 0), img.Orientation.Origin);
                    Assert.Equal(new Vector3d(200, 0, 0), img.Orientation.Xaxis);
                    Assert.Equal(new Vector3d(0, 100, 0), img.Orientation.Yaxis);
                    // The image and its definition both carry the marker with the GetMap request.
                    foreach (DBObject o in new DBObject[] { img, def })
                    {
                        Assert.True(ZWMS_Map_Marker.IsMarked(o));
                        TypedValue[] marker = XData.Get(o, ZWMS_Map_Marker.TAG).AsArray();
                        Assert.StartsWith(m.Server.Url + "wms?SERVICE=WMS&REQUEST=GetMap&VERSION=1.3.0&FORMAT=image/png&WIDTH=1000&HEIGHT=500", (string)marker[1].Value);
                        // The BBOX gives y before x: 500000,500000, then 500100,500200.
                        Assert.Contains("&CRS=EPSG:2180&BBOX=500000,500000,500100,500200&", (string)marker[1].Value);
                    }
                }
            }
        }

        [Fact]
        public void Map_WhenTheServerAnswersAServiceException_ReportsIt_RemovesTheFile_AndInsertsNothing()
        {
            using (var m = new Maps())
            {
                WMS_SelectedParams p = m.Params("1000", "800");
                // The server answers TIFF requests with a service exception.
                p.Image = new WMSTiff(1000, 800);
                var cmd = new MapCommand(p);
                cmd.SetMapLocalization(m.Folder);
                m.D.Input("500000,500000", "500200,500100");
                Assert.Equal(ErrorStatus.OK, cmd.AskForParams());
                int start = m.D.Output.Length;

                Assert.Equal(ErrorStatus.FileContainsNasty, cmd.Evaluate());

                Assert.Contains("Unknown FORMAT: image/tiff", m.D.Output.Substring(start));
                Assert.Empty(m.Files);
                Assert.DoesNotContain("RasterImage", m.D.Run("LIST"));
            }
        }

        [Fact]
        public void Area_MapOfTheOutlineExtents_IsClippedToTheOutlineInPixels()
        {
            using (var m = new Maps())
            {
                var cmd = new AreaCommand(m.Params("1000", "800"));
                cmd.SetMapLocalization(m.Folder);
                // A closed triangle: the image covers its extents, 100 by 200 units.
                string outline = m.D.Create("PLINE", "500000,500000", "500100,500000", "500050,500200", "close");
                m.D.Input(outline);
                Assert.Equal(ErrorStatus.OK, cmd.AskForParams());

                Assert.Equal(ErrorStatus.OK, cmd.Evaluate());

                // The taller side, 200 units, takes the 800 pixels of the height: an image of 400 by 800.
                string list = m.D.Run("LIST");
                // At 4 pixels a unit with y counted down from the top, (500000,500000) maps to
                // (0,800), (500100,500000) to (400,800), and (500050,500200) to (200,0).
                Assert.Contains(" origin=500000,500000,0 u=100,0,0 v=0,200,0 clipped=True clip=0,800 400,800 200,0", list);
                using (var bmp = new Bitmap(Assert.Single(m.Files)))
                    Assert.Equal(new Size(400, 800), bmp.Size);
            }
        }

        [Fact]
        public void Erasing_ATaggedImage_PurgesItsDefinition_AndDeletesTheFileOnYes_OthersAreLeftAlone()
        {
            using (var m = new Maps())
            {
                WMS_SelectedParams p = m.Params("100", "100");
                // Inserts a 10 by 10 unit map image at x and returns it. Each call reuses the same
                // parameters.
                ObjectId Insert(double x)
                {
                    var cmd = new MapCommand(p);
                    cmd.SetMapLocalization(m.Folder);
                    m.D.Input(x + ",100000", x + 10 + ",100010");
                    cmd.AskForParams();
                    cmd.Evaluate();
                    return cmd.Image;
                }
                ObjectId kept = Insert(100000), deleted = Insert(200000);
                string plainFile = Path.Combine(m.Folder, "plain.png");
                // A copy of a map file, inserted untagged, stands for an image the plug-in did not
                // make.
                File.Copy(m.Files[0], plainFile);
                ObjectId plain;
                using (Transaction tr = m.D.Db.TransactionManager.StartTransaction())
                {
                    plain = new Raster(plainFile).Insert(new Point2d(0, 0), new Vector2d(10, 10), tr).ObjectId;
                    tr.Commit();
                }
                // Opened with the erased flag allowed, so definitions and images can be read after
                // they are erased.
                ObjectId Def(ObjectId image) => ((RasterImage)image.GetObject(OpenMode.ForRead, true)).ImageDefId;
                string FileOf(ObjectId image) => ((RasterImageDef)Def(image).GetObject(OpenMode.ForRead, true)).ActiveFileName;
                string keptFile = FileOf(kept), deletedFile = FileOf(deleted);

                int boxes = m.D.MessageBoxes;
                // An untagged image raises no question and keeps its definition.
                m.D.Run("ERASE", plain.Handle.ToString());
                Assert.Equal(boxes, m.D.MessageBoxes);
                Assert.False(Def(plain).IsErased);

                // One box is shown and not answered Yes, so the definition is purged but the file
                // stays.
                m.D.Run("ERASE", kept.Handle.ToString());
                Assert.Equal(boxes + 1, m.D.MessageBoxes);
                Assert.True(Def(kept).IsErased);
                Assert.True(File.Exists(keptFile));
                // Bringing the image back, as an undo does, asks nothing.
                using (Transaction tr = m.D.Db.TransactionManager.StartTransaction())
                {
                    // Erase(false) unerases the image.
                    tr.GetObject(kept, OpenMode.ForWrite, true).Erase(false);
                    tr.Commit();
                }
                Assert.Equal(boxes + 1, m.D.MessageBoxes);

                // A copy shares the definition: erasing the copy leaves it and its file.
                m.AnswerYes = true;
                ObjectId copy;
                using (Transaction tr = m.D.Db.TransactionManager.StartTransaction())
                {
                    // The clone refers to the same definition as the original.
                    copy = ZWDrawer.Add((RasterImage)tr.GetObject(deleted, OpenMode.ForRead).Clone(), tr);
                    tr.Commit();
                }
                m.D.Run("ERASE", copy.Handle.ToString());
                Assert.False(Def(deleted).IsErased);
                Assert.True(File.Exists(deletedFile));
                // With the last image using the definition gone and Yes answered, the definition
                // is purged and its file deleted. The untagged image's file stays.
                m.D.Run("ERASE", deleted.Handle.ToString());
                Assert.True(Def(deleted).IsErased);
                Assert.False(File.Exists(deletedFile));
                Assert.True(File.Exists(plainFile));
            }
        }
    }
}
