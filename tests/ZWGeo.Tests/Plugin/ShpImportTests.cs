/*
 * Drives the shapefile import command without its licence check. Each test writes a small
 * shapefile with NetTopologySuite and sets the command's options, either directly or through the
 * import dialog. It then runs evaluate followed by finalize and inspects what was drawn in the
 * current space, the records attached to it and the command-line output. The options object is
 * shared between command instances, so Command resets it before each test sets what it needs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GIS;
using GIS.CRC;
using GIS.Shp;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using Xunit;
using ZWGeo.Commands;
using ZWGIS;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using DbPolyline = ZwSoft.ZwCAD.DatabaseServices.Polyline;

namespace ZWGeo.Tests.Plugin
{
    public class ShpImportTests
    {
        /// <summary>Gis_Import behind the licence check: its options, evaluate and finalize.</summary>
        class ImportCommand : ZWGeo_SHP_Import_cmd
        {
            /// <summary>
            /// Wraps the base's Options; the first test shows that a new command sees the same
            /// object, so options persist beyond one instance.
            /// </summary>
            public SHP_Import_options Opts { get => Options; set => Options = value; }
            public void Evaluate() => evaluate();
            public void Finish() => finalize();
        }

        static readonly GeometryFactory G = new GeometryFactory();
        /// <summary>
        /// xUnit creates a new instance of the test class for each test, so each test writes into
        /// its own folder.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "shp-import-" + Guid.NewGuid().ToString("N"));

        /// <summary>A shapefile of the geometries with the fields NAZWA (text) and KLASA (integer).</summary>
        string Shp(string name, params (Geometry g, string nazwa, int klasa)[] rows)
        {
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name + ".shp");
            // Writes the .shp together with its attribute table, with NAZWA holding the string
            // values and KLASA the integer values.
            NetTopologySuite.IO.Esri.Shapefile.WriteAllFeatures(rows.Select(r => (IFeature)new Feature(r.g, new AttributesTable { { "NAZWA", r.nazwa }, { "KLASA", r.klasa } })), path);
            return path;
        }

        /// <summary>
        /// Pairs a flat list of numbers into coordinates: C(0, 0, 50, 0) gives (0, 0) and (50, 0).
        /// An odd trailing value is dropped by the integer division.
        /// </summary>
        static Coordinate[] C(params double[] xy) => Enumerable.Range(0, xy.Length / 2).Select(i => new Coordinate(xy[2 * i], xy[2 * i + 1])).ToArray();

        string Points() => Shp("punkty", (G.CreatePoint(new Coordinate(10, 20)), "A", 1), (G.CreatePoint(new Coordinate(30, 40)), "B", 2));
        string Road() => Shp("drogi", (G.CreateLineString(C(0, 0, 50, 0, 50, 30)), "D1", 1));
        /// <summary>
        /// A 20 × 10 rectangle, area 200, closed by repeating 0,0 at the end.
        /// </summary>
        string Parcel() => Shp("dzialki", (G.CreatePolygon(C(0, 0, 20, 0, 20, 10, 0, 10, 0, 0)), "P1", 3));

        static ImportCommand Command(string path, Action<SHP_Import_options> set = null)
        {
            // Assigning null and then reading Opts gives a usable options object, which is how
            // each test starts from fresh options.
            var cmd = new ImportCommand { Opts = null };
            cmd.Opts.SelectedPath = path;
            set?.Invoke(cmd.Opts);
            return cmd;
        }

        static void Import(ImportCommand cmd)
        {
            cmd.Evaluate();
            cmd.Finish();
        }

        /// <summary>
        /// Lists the entities of one type from the current space in database order; the tests read
        /// this order as the order of drawing.
        /// </summary>
        static List<T> All<T>(Drawing d) where T : Entity
        {
            using (Transaction tr = d.Db.TransactionManager.StartTransaction())
                return ((BlockTableRecord)tr.GetObject(d.Db.CurrentSpaceId, OpenMode.ForRead)).Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<T>().ToList();
        }

        /// <summary>
        /// Returns the shapefile record attached to the entity, as built by ShpEntityFactory.
        /// </summary>
        static ShpEntity Record(Drawing d, Entity e)
        {
            using (Transaction tr = d.Db.TransactionManager.StartTransaction())
                return ShpEntityFactory.Create(e.ObjectId, tr);
        }

        static short Colour(Drawing d, string layer)
        {
            using (Transaction tr = d.Db.TransactionManager.StartTransaction())
                return ((LayerTableRecord)tr.GetObject(((LayerTable)tr.GetObject(d.Db.LayerTableId, OpenMode.ForRead))[layer], OpenMode.ForRead)).Color.ColorIndex;
        }

        /// <summary>
        /// Searches the control tree depth-first for the first control of type T whose Text
        /// matches, returning null if there is none. FirstOrDefault stops at the first match, so
        /// later branches are not searched.
        /// </summary>
        static T Find<T>(Control root, string text) where T : Control =>
            root.Controls.Cast<Control>().Select(c => c is T t && c.Text == text ? t : Find<T>(c, text)).FirstOrDefault(c => c != null);

        [Fact]
        public void Import_ThroughTheDialog_DrawsThePointsWithTheirRecords_OnLayersByField_AndKeepsTheOptions()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                string path = Points();
                // The .prj placed beside the .shp holds the 2180 definition, and the dialog takes
                // EPSG:2180 from it, as asserted below.
                File.Copy(Path.Combine(ZWGeoApp.PrjFilesPath, "2180.prj"), Path.ChangeExtension(path, ".prj"));
                var cmd = Command(path);
                var dlg = new ZWGis_Import_dlg(NamedProjections.Read(ZWGeoApp.NamedProjectionsPath), ZWGeoApp.PrjFilesPath, new ZWGeoMapsRepo()) { Options = cmd.Opts };
                // Shown fires once the dialog is up, so the handler can set controls and accept
                // while ShowDialog is still running.
                dlg.Shown += (s, e) =>
                {
                    Find<RadioButton>(dlg, "warstwy wg pola:").Checked = true;
                    // The field combo box is found as a sibling of the radio button in the same
                    // container; it lists the fields in file order.
                    var fields = (ComboBox)Find<RadioButton>(dlg, "warstwy wg pola:").Parent.Controls.Cast<Control>().OfType<ComboBox>().Single();
                    Assert.Equal(new[] { "NAZWA", "KLASA" }, fields.Items.Cast<string>());
                    fields.SelectedItem = "NAZWA";
                    // With random colours off, the new layers get colour index 7, which is checked
                    // on layer A.
                    Find<CheckBox>(dlg, "losowe kolory warstw").Checked = false;
                    ((Button)dlg.AcceptButton).PerformClick();
                };
                Assert.Equal(DialogResult.OK, dlg.ShowDialog());
                // Copies the options back from the dialog, because the command reads its own Opts.
                cmd.Opts = dlg.Options;
                Assert.Equal(2180, cmd.Opts.Projection.AuthorityCode);

                Import(cmd);

                var points = All<DBPoint>(d);
                // Each point's layer is named after its NAZWA value, as chosen in the dialog.
                Assert.Equal(new[] { new Point3d(10, 20, 0), new Point3d(30, 40, 0) }, points.Select(p => p.Position));
                Assert.Equal(new[] { "A", "B" }, points.Select(p => p.Layer));
                Assert.Equal(7, Colour(d, "A"));
                // The table name comes from the file name, and each drawn entity carries its own
                // row.
                Assert.Equal(("punkty", "B", (object)2), (Record(d, points[1]).Tablename, Record(d, points[1]).Data["NAZWA"], Record(d, points[1]).Data["KLASA"]));
                Assert.Equal(new[] { "NAZWA", "KLASA" }, new ShpTables().Get("punkty").Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
                Assert.Contains("Wczytano obiektów: 2, narysowano elementów: 2, tabela danych: punkty.", d.Output);
                // A new command instance sees the same options object and the last path, so
                // settings carry over to the next run.
                Assert.Same(cmd.Opts, new ImportCommand().Opts);
                Assert.Equal(path, new ImportCommand().Opts.SelectedPath);
            }
        }

        [Fact]
        public void Layering_IntoOneLayer()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                Import(Command(Road(), o => o.LayerOptions.Layer = "DROGI"));
                Assert.Equal("DROGI", All<DbPolyline>(d).Single().Layer);
            }
        }

        [Fact]
        public void PolygonsAreHatched_LinesAreNot_AndEachRingIsAClosedPolyline()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                // A line shape gets no hatch even with FillByHatches on, and it is drawn as an
                // open polyline.
                Import(Command(Road(), o => o.FillByHatches = true));
                Assert.Empty(All<Hatch>(d));
                Assert.False(All<DbPolyline>(d).Single().Closed);

                Import(Command(Parcel(), o => { o.FillByHatches = true; o.Hatching.PatternName = "ANSI31"; }));
                // The parcel is imported after the road into the same drawing, so the last
                // polyline is the parcel's ring.
                DbPolyline ring = All<DbPolyline>(d).Last();
                Assert.True(ring.Closed);
                // Four vertices, because the repeated closing coordinate 0,0 is not added again;
                // Closed covers it.
                Assert.Equal(4, ring.NumberOfVertices);
                Assert.Equal(200, ring.Area, 6);
                Hatch hatch = All<Hatch>(d).Single();
                // With no layer option set, the hatch is put on layer SHP and has one loop.
                Assert.Equal(("ANSI31", "SHP", 1), (hatch.PatternName, hatch.Layer, hatch.NumberOfLoops));
            }
        }

        [Fact]
        public void APolygonWithAHole_GetsOneHatch_WithTheHoleAsItsInnerLoop_AndOneLabel()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                Polygon parcel = G.CreatePolygon(G.CreateLinearRing(C(0, 0, 0, 10, 20, 10, 20, 0, 0, 0)), new[] { G.CreateLinearRing(C(5, 2, 15, 2, 15, 8, 5, 8, 5, 2)) });
                Import(Command(Shp("dzialki", (parcel, "P1", 3)), o => { o.FillByHatches = true; o.DrawLabels = true; }));
                // One closed polyline is drawn for each ring, the outer ring and the hole.
                Assert.Equal(2, All<DbPolyline>(d).Count);
                Hatch hatch = All<Hatch>(d).Single();
                // The outer ring is the first loop, of type Outermost, and the hole follows with
                // type Default.
                Assert.Equal((2, HatchLoopTypes.Outermost, HatchLoopTypes.Default), (hatch.NumberOfLoops, hatch.LoopTypeAt(0), hatch.LoopTypeAt(1)));
                // The extents reach 20,10, the corner of the outer ring.
                Assert.Equal(new Point3d(20, 10, 0), hatch.GeomExtents.MaxPoint);
                // One label is placed per record, not one per ring.
                Assert.Single(All<DBText>(d));
            }
        }

        [Fact]
        public void Labels_ShowTheChosenField_AtEachEntity()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                Import(Command(Points(), o => { o.DrawLabels = true; o.Labeling.Attributes = new List<string> { "NAZWA" }; }));
                // Each label shows the NAZWA value and is placed at its point.
                Assert.Equal(new[] { ("A", new Point3d(10, 20, 0)), ("B", new Point3d(30, 40, 0)) }, All<DBText>(d).Select(t => (t.TextString, t.Position)));
            }
        }

        [Fact]
        public void MultiPartPoints_BecomeSymbolBlocks_FromTheSymbolsFolder_EachWithTheRecord_AndDebugPrinted()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                string path = Shp("punkty", (G.CreateMultiPoint(new[] { G.CreatePoint(new Coordinate(1, 2)), G.CreatePoint(new Coordinate(3, 4)) }), "M", 5));
                string symbols = Path.Combine(dir, "symbole");
                Directory.CreateDirectory(symbols);
                // The symbol file is named after the shapefile, punkty, and holds one LINE from
                // -1,0 to 1,0.
                File.WriteAllLines(Path.Combine(symbols, "punkty.dwg"), new[] { "0", "SECTION", "2", "ENTITIES", "0", "LINE", "8", "0", "10", "-1", "20", "0", "11", "1", "21", "0", "0", "ENDSEC", "0", "EOF" });
                // The debug flag is static, so finally turns it off again for the other tests.
                ShpDrawer.DebugPrintIsDisabled = false;
                try
                {
                    Import(Command(path, o => { o.SymbolsOptions.Enable = true; o.SymbolsOptions.SymbolsPath = symbols; }));
                }
                finally { ShpDrawer.DebugPrintIsDisabled = true; }

                var blocks = All<BlockReference>(d);
                // Each part of the multipoint becomes its own block reference at that part's
                // position.
                Assert.Equal(new[] { new Point3d(1, 2, 0), new Point3d(3, 4, 0) }, blocks.Select(b => b.Position));
                Assert.All(blocks, b => Assert.Equal("punkty", b.Name));
                Assert.All(blocks, b => Assert.Equal("M", Record(d, b).Data["NAZWA"]));
                // The block at 1,2 with its line from -1 to 1 along x reaches a maximum of 2,2.
                Assert.Equal(new Point3d(2, 2, 0), blocks[0].GeomExtents.MaxPoint);
                Assert.Contains("SHP: narysowano BlockReference " + blocks[1].Handle, d.Output);
            }
        }

        [Fact]
        public void AFileThatCannotBeRead_IsReported_AndNothingIsDrawn()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                Directory.CreateDirectory(dir);
                string path = Path.Combine(dir, "zly.shp");
                // Plain text with a .shp name, so the reader fails on it.
                File.WriteAllText(path, "to nie jest shapefile");
                Import(Command(path));

                // The failure is reported with the file's full path instead of throwing out of the
                // command.
                Assert.Contains("Nie można odczytać pliku SHP " + path, d.Output);
                Assert.Empty(All<Entity>(d));
            }
        }
    }
}
