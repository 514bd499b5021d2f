/*
 * Tests the WFS import command against a local map server. Run replaces the shipped WFSServers.cfg
 * with a one-line entry for the server on a free loopback port. It then calls the command's
 * private evaluate by reflection and drives its form from a timer, using private fields read with
 * F. When the form closes, Run restores the file and returns only the part of WFSImport.log
 * written during the call. Look lists each drawn polyline with its vertices and its record, so the
 * results can be compared as text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using MapServer;
using Xunit;
using ZWGIS;
using ZWGIS.WFS;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGeo.Tests.Plugin
{
    /// <summary>WFS_Import behind the licence check: Import_cmd.evaluate's dialog reading the map-server stand-in.</summary>
    public class WfsTests
    {
        /// <summary>
        /// Reads a private instance field by name; a wrong name ends in an exception, because
        /// GetField then returns null.
        /// </summary>
        static T F<T>(object o, string field) => (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        /// <summary>
        /// Runs the command's steps after the check with ZWGeo_Module's drawer, WFSServers.cfg pointing at the stand-in on
        /// a free port; use handles the dialog once it shows. Returns what the command logged.
        /// </summary>
        static string Run(Drawing d, Server server, Action<ZWWFS_Import_Form> use)
        {
            string cfg = Path.Combine(Path.GetDirectoryName(typeof(Import_cmd).Assembly.Location), "Configuration", "WFSServers.cfg");
            string shipped = File.ReadAllText(cfg), log = ZWGeoApp.AppData + @"\WFSImport.log";
            // Records the log's length before this run, or 0 if there is no log yet, so that only
            // the entries added by this run are returned.
            int start = File.Exists(log) ? File.ReadAllText(log).Length : 0;
            // Both settings are static, so they stay in force for every later run in the process.
            Import_cmd.drawerType = typeof(ZWGeo.ZWGis.WFS.AdvancedWFSDrawer);
            Import_cmd.isPremium = true;
            bool used = false;
            Exception failed = null;
            using (var t = new Timer { Interval = 20 })
            {
                t.Tick += (s, e) =>
                {
                    var form = Application.OpenForms.OfType<ZWWFS_Import_Form>().FirstOrDefault();
                    // The used flag lets the handler run only once, even if the form is still open
                    // on later ticks.
                    if (form == null || used) return;
                    used = true;
                    try { use(form); }
                    catch (Exception x) { failed = x; form.Close(); }
                };
                try
                {
                    // A tab separates the server name from its URL, and the form lists only the
                    // name.
                    File.WriteAllText(cfg, "WFS lokalny\t" + server.Url + "wfs\n");
                    t.Start();
                    // evaluate is private, so it is invoked by reflection; it returns only once
                    // the form has closed.
                    typeof(Import_cmd).GetMethod("evaluate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new Import_cmd(), null);
                }
                finally { File.WriteAllText(cfg, shipped); }
            }
            // Fails the test if the form never opened.
            Assert.True(used);
            if (failed != null)
                throw failed;
            return File.ReadAllText(log).Substring(start);
        }

        /// <summary>
        /// Checks exactly the listed types, selects the projection and writes the four window
        /// values in the invariant culture, so the decimal separator is always a point.
        /// </summary>
        static void Fill(ZWWFS_Import_Form f, string projection, string[] types, params double[] window)
        {
            var list = F<CheckedListBox>(f, "types_list");
            for (int i = 0; i < list.Items.Count; i++)
                list.SetItemChecked(i, types.Contains(list.Items[i]));
            F<ComboBox>(f, "projection_list").SelectedItem = projection;
            var edits = F<TextBox[]>(f, "window_edits");
            for (int i = 0; i < 4; i++)
                edits[i].Text = window[i].ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>Each entity of model space: its kind, positions and data.</summary>
        static List<string> Look(Drawing d)
        {
            var result = new List<string>();
            using (Transaction tr = d.Db.TransactionManager.StartTransaction())
                foreach (ObjectId id in (BlockTableRecord)tr.GetObject(d.Db.CurrentSpaceId, OpenMode.ForRead))
                {
                    // Every entity is cast to Polyline, so model space must hold nothing but
                    // polylines when Look is called.
                    var pl = (Polyline)tr.GetObject(id, OpenMode.ForRead);
                    ShpEntity e = ShpEntityFactory.Create(id, tr);
                    // Entities without a record get no data part, only their kind and vertices.
                    result.Add((pl.Closed ? "ring" : "line") + string.Concat(Enumerable.Range(0, pl.NumberOfVertices).Select(i => " " + pl.GetPoint2dAt(i).X + "," + pl.GetPoint2dAt(i).Y))
                        + (e?.Data == null ? "" : " " + e.Tablename + ": " + string.Join("; ", e.Data.Select(kv => kv.Key + "=" + kv.Value))));
                }
            return result;
        }

        static Server Start()
        {
            // Binding to port 0 makes the OS pick a free port, which is read back and then
            // released for Server to listen on.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return new Server(port);
        }

        const string Cs92 = "Układ 1992 (EPSG:2180)";

        [Fact]
        public void Import_DrawsTheCheckedTypesWithinTheWindow_WithTheirDataAndTables_AndTheNextRunReopensAsLeft()
        {
            using (var server = Start())
            using (var d = new Drawing(withPlugin: true))
            {
                string log = Run(d, server, f =>
                {
                    Assert.Equal(new[] { "WFS lokalny" }, F<ComboBox>(f, "server_list").Items.Cast<string>());
                    Assert.Equal(new[] { "zw:Budynki", "zw:Drogi", "zw:Punkty" }, F<CheckedListBox>(f, "types_list").Items.Cast<string>());
                    Assert.True(F<CheckBox>(f, "data_check").Checked && F<CheckBox>(f, "inverted_check").Checked);
                    // The window holds building 12 and meets both roads; building 14 lies east of it, the one in Kraków far off.
                    Fill(f, Cs92, new[] { "zw:Budynki", "zw:Drogi" }, 637390, 486695, 637425, 486720);
                    F<Button>(f, "import_btn").PerformClick();
                });

                // Building 14 and the unchecked Punkty type are missing from the drawing.
                Assert.Equal(new[]
                {
                    "ring 637400,486700 637420,486700 637420,486715 637400,486715 Budynki: NR=12; FUNKCJA=mieszkalny; KONDYGNACJE=3",
                    "line 637380,486690 637460,486690 637480,486740 Drogi: NAZWA=Marszałkowska; NAWIERZCHNIA=asfalt",
                    "line 637395,486650 637395,486760 Drogi: NAZWA=Złota; NAWIERZCHNIA=kostka",
                }, Look(d));
                // With inverted on, each pair is sent swapped in the request, so the window
                // 637390,486695,637425,486720 goes out as BBOX 486695,637390,486720,637425.
                Assert.Contains("TYPENAMES=zw%3ABudynki&SRSNAME=urn:ogc:def:crs:EPSG::2180&BBOX=486695,637390,486720,637425,urn:ogc:def:crs:EPSG::2180", log);
                Assert.Contains("narysowano 2 z 2", log);
                // Each type gets a table named after it without the zw: prefix, with its fields in
                // server order.
                Assert.Equal(new[] { "NAZWA", "NAWIERZCHNIA" }, new ShpTables().Get("Drogi").Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
                Assert.NotNull(new ShpTables().Get("Budynki"));

                // The second run opens the form with the types, projection and window left by the
                // first run.
                Run(d, server, f =>
                {
                    var types = F<CheckedListBox>(f, "types_list");
                    Assert.Equal(new[] { "zw:Budynki", "zw:Drogi" }, types.CheckedItems.Cast<string>());
                    Assert.Equal(Cs92, F<ComboBox>(f, "projection_list").SelectedItem);
                    Assert.Equal(new[] { "637390", "486695", "637425", "486720" }, F<TextBox[]>(f, "window_edits").Select(t => t.Text));
                    f.Close();
                });
            }
        }

        [Fact]
        public void WithoutData_DrawsPlainGeometry_AServerErrorIsShownAndDrawsNothing_AndAnEmptyWindowIsRefused()
        {
            using (var server = Start())
            using (var d = new Drawing(withPlugin: true))
            {
                int boxes = 0;
                string log = Run(d, server, f =>
                {
                    F<CheckBox>(f, "data_check").Checked = false;
                    // Not inverted: the server's y, x positions are drawn as they come, which shows they were asked so.
                    F<CheckBox>(f, "inverted_check").Checked = false;
                    // The first click uses EPSG:3120, which the server rejects; the error box is
                    // shown, nothing is drawn and the form stays open.
                    Fill(f, "Układ 1965 strefa 1 (EPSG:3120)", new[] { "zw:Budynki" }, 637390, 486695, 637425, 486720);
                    boxes = d.MessageBoxes;
                    F<Button>(f, "import_btn").PerformClick();
                    Assert.True(f.Visible);
                    Assert.Empty(Look(d));
                    // This window has its y bounds reversed, 486720 then 486695, so it is refused
                    // and the form stays open.
                    Fill(f, Cs92, new[] { "zw:Budynki" }, 637390, 486720, 637425, 486695);
                    F<Button>(f, "import_btn").PerformClick();
                    Assert.True(f.Visible);
                    // A valid window given in y, x order; with inverted off, the vertices are
                    // drawn exactly as the server returns them.
                    Fill(f, Cs92, new[] { "zw:Budynki" }, 486690, 637390, 486720, 637425);
                    F<Button>(f, "import_btn").PerformClick();
                });

                Assert.Equal(new[] { "ring 486700,637400 486700,637420 486715,637420 486715,637400" }, Look(d));
                // Two message boxes are shown, one for the server error and one for the refused
                // window.
                Assert.Equal(boxes + 2, d.MessageBoxes);
                Assert.Contains("System.Exception: Unknown coordinate system: urn:ogc:def:crs:EPSG::3120", log);
                // The colon in zw:Budynki becomes an underscore in the name of the downloaded GML
                // file.
                Assert.Contains(@"zw_Budynki.gml: narysowano 1 z 1", log);
            }
        }
    }
}
