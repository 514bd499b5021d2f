/*
 * Tests the plugin's shapefile export from start to finish. Each test builds a drawing and
 * attaches record data to entities with ShpDataAppender. It then drives the export command's
 * dialog from a WinForms timer that fills the controls and clicks the accept button. Finally it
 * reads the written .shp and .prj files back with the NetTopologySuite Esri reader. Export always
 * calls askForParams before evaluate, so the dialog's choices are in place before anything is
 * written. The cases cover splitting by shape type and by layer, holes in polygons, shortened
 * field names, and the NoInput and NoData results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NetTopologySuite.Features;
using NetTopologySuite.IO.Esri;
using Xunit;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZWGIS;

namespace ZWGeo.Tests.Plugin
{
    public class ShpExportTests
    {
        /// <summary>Gis_Export behind the licence check: the dialog of askForParams, then evaluate.</summary>
        class ExportCommand : Gis_export_cmd
        {
            /// <summary>
            /// AskForParams returns only after the dialog closes, which is why Export starts the
            /// timer before calling it.
            /// </summary>
            public ErrorStatus AskForParams() => askForParams();
            public ErrorStatus Evaluate() => evaluate();
        }

        /// <summary>
        /// Each call gives a new, uniquely named empty folder, so one test's files never mix with
        /// another's; the last test checks that the folder stays empty.
        /// </summary>
        static string Folder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "zwgeo-export-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Moves the entity to a layer, creating the layer record if the drawing lacks it, and
        /// saves a record of fields into the named table, all in one transaction. A null layer or
        /// null data skips that part.
        /// </summary>
        static void Attach(Drawing d, string handle, Dictionary<string, object> data, string layer = null, string table = "dane")
        {
            using (Transaction tr = d.Db.TransactionManager.StartTransaction())
            {
                if (layer != null)
                {
                    var layers = (LayerTable)tr.GetObject(d.Db.LayerTableId, OpenMode.ForWrite);
                    if (!layers.Has(layer))
                    {
                        // The new layer record is added to the table and registered with the
                        // transaction before the entity below is moved onto it by name.
                        var record = new LayerTableRecord { Name = layer };
                        layers.Add(record);
                        tr.AddNewlyCreatedDBObject(record, true);
                    }
                    ((Entity)tr.GetObject(d.Id(handle), OpenMode.ForWrite)).Layer = layer;
                }
                if (data != null)
                    new ShpDataAppender(d.Id(handle), tr).Save(table, data);
                // Without Commit, the layer and record changes would be undone when the
                // transaction is disposed.
                tr.Commit();
            }
        }

        /// <summary>Runs the command's dialog, filled in by <paramref name="fill"/> once it shows, and then evaluate.</summary>
        static ErrorStatus Export(Drawing d, Action<ZWGis_Export_dlg, List<Control>> fill)
        {
            // The Forms timer ticks through the UI message loop, which the open dialog keeps
            // pumping, so Tick runs while AskForParams is still waiting in the dialog.
            var cmd = new ExportCommand();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Ticks that come before the dialog is open do nothing; the first tick that finds
                // it stops the timer, so fill runs only once.
                var dlg = Application.OpenForms.OfType<ZWGis_Export_dlg>().FirstOrDefault();
                if (dlg == null) return;
                timer.Stop();
                var controls = new List<Control>();
                // Collects every nested control depth-first, so the controls are found even when
                // they sit inside containers rather than directly on the form.
                void walk(Control c) { foreach (Control x in c.Controls) { controls.Add(x); walk(x); } }
                walk(dlg);
                fill(dlg, controls);
                ((Button)dlg.AcceptButton).PerformClick();
            };
            timer.Start();
            ErrorStatus es = cmd.AskForParams();
            timer.Dispose();
            // A dialog that does not return OK stops the test here, before evaluate runs.
            Assert.Equal(ErrorStatus.OK, es);
            return cmd.Evaluate();
        }

        /// <summary>
        /// Single throws unless the dialog has exactly one text box and one check box, and one
        /// combo box when a projection is given. The first radio button means all entities and the
        /// last means the picked ones. Both are set so the pair stays consistent whatever was
        /// checked before.
        /// </summary>
        static void Set(List<Control> c, string path, bool all = false, bool byLayers = false, string projection = null)
        {
            c.OfType<TextBox>().Single().Text = path;
            c.OfType<RadioButton>().First().Checked = all;
            c.OfType<RadioButton>().Last().Checked = !all;
            c.OfType<CheckBox>().Single().Checked = byLayers;
            // When no projection is given, the dialog's own preselection is kept; the by-layer and
            // long-name tests rely on this.
            if (projection != null)
                c.OfType<ComboBox>().Single().SelectedItem = projection;
        }

        [Fact]
        public void PickedEntities_AreWrittenWithTheirDataAndPrj_OneFilePerShapeType()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                string point = d.Create("POINT", "1,2");
                string line = d.Create("LINE", "0,0", "10,0");
                // The empty answer ends the PLINE command and leaves the polyline open; the next
                // one ends with Close instead.
                string open = d.Create("PLINE", "0,5", "5,5", "5,9", "");
                string closed = d.Create("PLINE", "20,0", "30,0", "30,10", "Close");
                string noData = d.Create("LINE", "0,0", "0,50");
                string text = d.Create("TEXT", "0,0", "", "", "T");
                Attach(d, point, new Dictionary<string, object> { ["NAZWA"] = "Studnia", ["NR"] = 7 });
                Attach(d, line, new Dictionary<string, object> { ["NAZWA"] = "Droga", ["DL"] = 10.5 });
                // A null value is kept as a null field, which is checked later on lines[1].
                Attach(d, open, new Dictionary<string, object> { ["NAZWA"] = null });
                Attach(d, closed, new Dictionary<string, object> { ["NAZWA"] = "Działka" });
                string dir = Folder();

                // Preloads the handles as the answer to the selection prompt that the Pick button
                // raises inside the dialog.
                d.Input(string.Join(" ", point, line, open, closed, noData, text));
                Assert.Equal(ErrorStatus.OK, Export(d, (dlg, c) =>
                {
                    Set(c, Path.Combine(dir, "mapa.shp"), projection: "Układ 1992 (EPSG:2180)");
                    c.OfType<Button>().Single(b => b.Text == ZWGis_Text.Get("IDS_Export_Pick_button")).PerformClick();
                    // All six picked entities count here, including the line with no data and the
                    // text, neither of which ends up in any file.
                    Assert.Equal(6, dlg.Selected.Count);
                }));

                // Picked entities of several kinds give one file per kind, named from the chosen
                // base name with the suffix _Point, _LineString or _Polygon.
                var points = Shapefile.ReadAllFeatures(Path.Combine(dir, "mapa_Point.shp"));
                var lines = Shapefile.ReadAllFeatures(Path.Combine(dir, "mapa_LineString.shp"));
                var polygons = Shapefile.ReadAllFeatures(Path.Combine(dir, "mapa_Polygon.shp"));
                Assert.Equal(new[] { "POINT (1 2)" }, points.Select(f => f.Geometry.AsText()));
                Assert.Equal("Studnia", points[0].Attributes["NAZWA"]);
                Assert.Equal(7, Convert.ToInt32(points[0].Attributes["NR"]));
                // The lines are read back as MULTILINESTRING, in pick order; the line without data
                // is not among them.
                Assert.Equal(new[] { "MULTILINESTRING ((0 0, 10 0))", "MULTILINESTRING ((0 5, 5 5, 5 9))" }, lines.Select(f => f.Geometry.AsText()));
                Assert.Equal(10.5, Convert.ToDouble(lines[0].Attributes["DL"]));
                Assert.Null(lines[1].Attributes["NAZWA"]);
                Assert.Equal("Działka", polygons.Single().Attributes["NAZWA"]);
                // For the triangle 20,0 / 30,0 / 30,10 the area is 10 × 10 / 2 = 50.
                Assert.Equal(50, polygons[0].Geometry.Area, 6);
                // Sorting makes the check independent of which vertex the ring starts at and which
                // way it winds; 20,0 appears twice because it is also the ring's closing point.
                Assert.Equal(new[] { 20.0, 0, 30, 0, 30, 10, 20, 0 }.OrderBy(v => v), polygons[0].Geometry.Coordinates.SelectMany(p => new[] { p.X, p.Y }).OrderBy(v => v));
                // Choosing EPSG:2180 writes a copy of the plugin's Projections/2180.prj next to
                // the output, under the same suffixed name.
                Assert.Equal(File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(ZWGeo_Module).Assembly.Location), "Projections", "2180.prj")),
                    File.ReadAllText(Path.Combine(dir, "mapa_Point.prj")));
            }
        }

        [Fact]
        public void AllEntities_ByLayers_GiveAFilePerLayer()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                string a1 = d.Create("POINT", "1,1");
                string a2 = d.Create("POINT", "2,2");
                string b1 = d.Create("POINT", "3,3");
                Attach(d, a1, new Dictionary<string, object> { ["NR"] = 1 }, "A");
                Attach(d, a2, new Dictionary<string, object> { ["NR"] = 2 }, "A");
                Attach(d, b1, new Dictionary<string, object> { ["NR"] = 3 }, "B");
                string dir = Folder();

                // Set is called with no projection here, so the dialog's preselected projection is
                // used.
                Assert.Equal(ErrorStatus.OK, Export(d, (dlg, c) => Set(c, Path.Combine(dir, "pkt.shp"), all: true, byLayers: true)));

                // With byLayers set, the layer name becomes the file suffix; all three entities
                // are points and no shape-type suffix appears.
                Assert.Equal(new[] { "pkt_A.shp", "pkt_B.shp" }, Directory.GetFiles(dir, "*.shp").Select(Path.GetFileName).OrderBy(n => n));
                // Each layer's file keeps its entities in creation order.
                Assert.Equal(new[] { 1, 2 }, Shapefile.ReadAllFeatures(Path.Combine(dir, "pkt_A.shp")).Select(f => Convert.ToInt32(f.Attributes["NR"])));
                Assert.Equal(new[] { 3 }, Shapefile.ReadAllFeatures(Path.Combine(dir, "pkt_B.shp")).Select(f => Convert.ToInt32(f.Attributes["NR"])));
                // Without an active system the first named projection is chosen unless another is picked.
                Assert.Contains("\"2176\"", File.ReadAllText(Path.Combine(dir, "pkt_A.prj")));
            }
        }

        [Fact]
        public void ClosedPolylineInsideAnotherOfTheSameRecord_IsItsHole()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                string outer = d.Create("PLINE", "0,0", "10,0", "10,10", "0,10", "Close");
                string island = d.Create("PLINE", "2.5,2.5", "3.5,2.5", "3.5,3.5", "2.5,3.5", "Close");  // picked before its hole
                string hole = d.Create("PLINE", "2,2", "4,2", "4,4", "2,4", "Close");
                string other = d.Create("PLINE", "6,6", "8,6", "8,8", "Close");
                // The outer square, the island and the hole share NR=1 and so form one record; the
                // triangle has NR=2.
                foreach (string h in new[] { outer, island, hole, other })
                    Attach(d, h, new Dictionary<string, object> { ["NR"] = h == other ? 2 : 1 });
                string dir = Folder();

                Assert.Equal(ErrorStatus.OK, Export(d, (dlg, c) => Set(c, Path.Combine(dir, "dz.shp"), all: true)));

                // Takes the first part of each feature's geometry as a Polygon so that its rings
                // can be counted.
                var polygons = Shapefile.ReadAllFeatures(Path.Combine(dir, "dz.shp")).Select(f => (NetTopologySuite.Geometries.Polygon)f.Geometry.GetGeometryN(0)).ToList();
                // The hole (2 to 4) lies inside the outer square and becomes its inner ring. The
                // island (2.5 to 3.5) lies inside the hole, so it stays a separate polygon, and
                // the triangle has no hole.
                Assert.Equal(new[] { 1, 0, 0 }, polygons.Select(p => p.NumInteriorRings));
                // The areas are 10 × 10 − 2 × 2 = 96 for the square with its hole, 1 × 1 = 1 for
                // the island and 2 × 2 / 2 = 2 for the triangle.
                Assert.Equal(new[] { 96, 1, 2.0 }, polygons.Select(p => p.Area));
            }
        }

        [Fact]
        public void TwoTablesAndLongNames_EmptyIdStaysEmpty_NamesCutUnique_ActiveSystemPreselected()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                string a = d.Create("POINT", "1,1");
                string b = d.Create("POINT", "2,2");
                Attach(d, a, new Dictionary<string, object> { ["ID"] = 5, ["KONDYGNACJE"] = 3, ["NAWIERZCHNIA"] = "asfalt", ["NAWIERZCHNIA2"] = "bruk", ["WŁAŚCICIEL_1"] = "Jan", ["WŁAŚCICIEL_2"] = "Anna" });
                Attach(d, b, new Dictionary<string, object> { ["NAZWA"] = "b" }, table: "inne");
                // Setting the active coordinate system before the dialog opens makes it the
                // preselected projection, so Set passes none.
                ZW_CRS.ActiveCRS.CRS = DotSpatial.Projections.ProjectionInfo.FromEpsgCode(2180);
                string dir = Folder();

                Assert.Equal(ErrorStatus.OK, Export(d, (dlg, c) => Set(c, Path.Combine(dir, "p.shp"), all: true)));

                var points = Shapefile.ReadAllFeatures(Path.Combine(dir, "p.shp"));
                // Names longer than ten characters are cut, and a cut that would repeat a name
                // gets a digit as its last character: NAWIERZCHNIA becomes NAWIERZCHN and
                // NAWIERZCHNIA2 becomes NAWIERZCH1. The names with Ł and Ś are cut to 8
                // characters, which is 10 bytes when each of those letters takes two bytes. NAZWA
                // from the second table comes last.
                Assert.Equal(new[] { "ID", "KONDYGNACJ", "NAWIERZCHN", "NAWIERZCH1", "WŁAŚCICI", "WŁAŚCIC1", "NAZWA" }, points[0].Attributes.GetNames());
                // Point a has no NAZWA in the other table, so that field reads as null.
                Assert.Equal(new object[] { 5, 3, "asfalt", "bruk", "Jan", "Anna", null }, points[0].Attributes.GetValues());
                // Point b has no ID, and it reads as null rather than 0.
                Assert.Null(points[1].Attributes["ID"]);
                Assert.Contains("CS92", File.ReadAllText(Path.Combine(dir, "p.prj")));
            }
        }

        [Fact]
        public void NothingToWrite_IsNoInput_AndNoDataIsNoData_NoFileWritten()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                string text = d.Create("TEXT", "0,0", "", "", "T");
                string line = d.Create("LINE", "0,0", "10,0");
                string dir = Folder();

                // Nothing picked, and then a pick that holds only a text.
                Assert.Equal(ErrorStatus.NoInput, Export(d, (dlg, c) => Set(c, Path.Combine(dir, "a.shp"))));
                // SELECT makes the text the current selection; since text is not an exportable
                // shape, the result is still NoInput.
                d.Run("SELECT", text, "");
                Assert.Equal(ErrorStatus.NoInput, Export(d, (dlg, c) => Set(c, Path.Combine(dir, "a.shp"))));
                // Every entity of the drawing, none with data.
                Assert.Equal(ErrorStatus.NoData, Export(d, (dlg, c) => Set(c, Path.Combine(dir, "a.shp"), all: true)));
                Assert.Empty(Directory.GetFiles(dir));
            }
        }
    }
}
