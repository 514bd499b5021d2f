/*
 * Tests the GML export and import commands by calling their step methods through reflection, so
 * the licence check in their Init is skipped. The helpers attach table data to entities, export
 * chosen handles to a temporary .gml file, and import a file, returning only the log text that
 * this import added. Look turns the drawing into strings of kind, coordinates and data, so a test
 * can compare the drawing before and after a round trip. The tests cover a round trip,
 * swapped-axis import across GML forms, logging of features that cannot be drawn and of server
 * error reports, and an entity that cannot be exported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;
using ZWGIS;
using ZWGIS.GML;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGeo.Tests.Plugin
{
    /// <summary>GML_Export and GML_Import behind the licence check: the commands' own steps after Init's check.</summary>
    public class GmlTests
    {
        /// <summary>
        /// Finds an instance method by name, public or not, and calls it. For an unknown name
        /// GetMethod returns null and the call throws NullReferenceException.
        /// </summary>
        static object Step(object cmd, string name, params object[] args) =>
            cmd.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(cmd, args);

        static void Set(object cmd, string property, object value) =>
            cmd.GetType().GetProperty(property, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(cmd, value);

        static void Attach(Drawing d, string handle, string table, Dictionary<string, object> data)
        {
            // Disposing the transaction without Commit would roll the attached data back, so the
            // commit is what lets later transactions see it.
            using (Transaction tr = d.Db.TransactionManager.StartTransaction())
            {
                new ShpDataAppender(d.Id(handle), tr).Save(table, data);
                tr.Commit();
            }
        }

        /// <summary>
        /// Invariant culture keeps '.' as the decimal mark on any machine, so Point3d(1.5, 2.25, 3)
        /// gives "1.5,2.25,3".
        /// </summary>
        static string P(Point3d p) => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", p.X, p.Y, p.Z);

        /// <summary>Each entity of model space: its kind, its positions and its data.</summary>
        static List<string> Look(Drawing d)
        {
            var result = new List<string>();
            using (Transaction tr = d.Db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in (BlockTableRecord)tr.GetObject(d.Db.CurrentSpaceId, OpenMode.ForRead))
                {
                    DBObject o = tr.GetObject(id, OpenMode.ForRead);
                    // Open polylines print as "line", like Line entities, and closed ones as
                    // "ring", which is how imported linear rings come back. Any other entity
                    // prints only its type name.
                    string g = o is DBPoint p ? "point " + P(p.Position)
                        : o is Line l ? "line " + P(l.StartPoint) + " " + P(l.EndPoint)
                        : o is Polyline pl ? (pl.Closed ? "ring " : "line ") + string.Join(" ", Enumerable.Range(0, pl.NumberOfVertices).Select(i => P(pl.GetPoint3dAt(i))))
                        : o.GetType().Name;
                    ShpEntity e = ShpEntityFactory.Create(id, tr);
                    // The data suffix is added only when the factory returns an entity with data.
                    // A DBNull value converts to an empty string, so it prints as "OPIS=".
                    result.Add(g + (e?.Data == null ? "" : " " + e.Tablename + ": " + string.Join("; ", e.Data.Select(kv => kv.Key + "=" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)))));
                }
            }
            return result;
        }

        static string Temp(string text = null)
        {
            string path = Path.Combine(Path.GetTempPath(), "zwgeo-gml-" + Guid.NewGuid().ToString("N") + ".gml");
            // Without text the path is only reserved, so a test can check whether the export
            // created the file.
            if (text != null) File.WriteAllText(path, text);
            return path;
        }

        /// <summary>GML_Import's steps after the check: the file, the axis-order answer, the import, the zoom; returns what it logged.</summary>
        static string Import(Drawing d, string file, string answer)
        {
            string logPath = ZWGeoApp.AppData + @"\GMLImport.log";
            // The log keeps growing across imports, so its length before this run marks where this
            // import's text starts. A missing log counts as 0.
            int start = File.Exists(logPath) ? File.ReadAllText(logPath).Length : 0;
            object cmd = Activator.CreateInstance(typeof(GML_Import_cmd), true);
            Set(cmd, "Path", file);
            // The answer is queued before askForInverted prompts for the axis order. That prompt
            // must return OK before evaluate imports and finalize zooms.
            d.Input(answer);
            Assert.Equal(ErrorStatus.OK, Step(cmd, "askForInverted"));
            Step(cmd, "evaluate");
            Step(cmd, "finalize");
            return File.ReadAllText(logPath).Substring(start);
        }

        static object Export(Drawing d, string file, params string[] handles)
        {
            object cmd = Activator.CreateInstance(typeof(GML_Export_cmd), true);
            d.Input(string.Join(" ", handles));
            Assert.Equal(ErrorStatus.OK, Step(cmd, "askForItems", "?"));
            Set(cmd, "Path", file);
            // The transaction must exist before evaluate does the export, and finalize runs last.
            Step(cmd, "startTransaction");
            Step(cmd, "evaluate");
            Step(cmd, "finalize");
            return cmd;
        }

        [Fact]
        public void ExportThenImport_GivesBackTheGeometryAndTheData()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                string point = d.Create("POINT", "1.5,2.25,3");
                string road = d.Create("PLINE", "0,0,4", "10,0", "10,5", "");
                string parcel = d.Create("PLINE", "0,0", "4,0", "4,3", "Close");
                string line = d.Create("LINE", "2,2", "6,8");
                // The point's data has a '<' that XML text must escape, a non-ASCII table name, a
                // double and a DBNull. The parcel's field name contains a space, and the road and
                // the line carry no data.
                Attach(d, point, "Punkty", new Dictionary<string, object> { { "NR", "P <7>" }, { "H", 101.25 }, { "OPIS", DBNull.Value } });
                Attach(d, parcel, "Działki", new Dictionary<string, object> { { "NR DZ", "12/3" }, { "POW", 12 } });
                var before = Look(d);
                string file = Temp();

                Export(d, file, point, road, parcel, line);
                string log = Import(d, file, "");

                // Import adds its entities after the four originals. Skipping the first
                // before.Count strings must therefore give back the original list exactly, Z
                // values and data included.
                Assert.Equal(before, Look(d).Skip(before.Count));
                Assert.Contains(file + ": narysowano 4 z 4 obiektów", log);
            }
        }

        [Fact]
        public void InvertedAxes_SwapEveryPosition_InGml2And32Forms()
        {
            string gml = @"<wfs:FeatureCollection xmlns:wfs='http://www.opengis.net/wfs/2.0' xmlns:gml='http://www.opengis.net/gml/3.2' xmlns:a='urn:a'>
  <wfs:member><a:Budynek gml:id='b1'><a:KOD>BUBD</a:KOD><a:geom>
    <gml:MultiSurface srsDimension='3'><gml:surfaceMember><gml:Polygon>
      <gml:exterior><gml:LinearRing><gml:posList>0 0 1 0 10 1 8 10 1 0 0 1</gml:posList></gml:LinearRing></gml:exterior>
      <gml:interior><gml:LinearRing><gml:posList>2 2 1 2 4 1 4 4 1 2 2 1</gml:posList></gml:LinearRing></gml:interior>
    </gml:Polygon></gml:surfaceMember></gml:MultiSurface></a:geom></a:Budynek></wfs:member>
  <wfs:member><a:Rura><a:geom><gml:Curve><gml:segments>
    <gml:LineStringSegment><gml:posList>5 1 5 2</gml:posList></gml:LineStringSegment>
    <gml:LineStringSegment><gml:posList>5 2 6 3</gml:posList></gml:LineStringSegment>
  </gml:segments></gml:Curve></a:geom></a:Rura></wfs:member>
  <wfs:member><a:Pkt><a:geom><gml:Point><gml:coordinates cs=';' ts='|'>7;9</gml:coordinates></gml:Point></a:geom></a:Pkt></wfs:member>
</wfs:FeatureCollection>";
            using (var d = new Drawing(withPlugin: true))
            {
                // "Zamieniona" picks the swapped axis order. The triple 0 10 1 becomes 10,0,1, the
                // ring's repeated closing vertex is dropped, and the interior ring becomes a
                // second ring with the same data.
                string log = Import(d, Temp(gml), "Zamieniona");

                // The two curve segments share the pair 5 2, which is drawn once as 2,5,0. The
                // point's pair 7;9, split by cs=';', becomes 9,7,0.
                Assert.Equal(new[]
                {
                    "ring 0,0,1 10,0,1 10,8,1 Budynek: KOD=BUBD",
                    "ring 2,2,1 4,2,1 4,4,1 Budynek: KOD=BUBD",
                    "line 1,5,0 2,5,0 3,6,0",
                    "point 9,7,0",
                }, Look(d));
                // Counts are per feature: the building's two rings count once, so four entities
                // still give 3 of 3.
                Assert.Contains("narysowano 3 z 3", log);
            }
        }

        [Fact]
        public void WhatTheDrawerCannotDraw_IsLogged_AndAServerErrorDrawsNothing()
        {
            string gml = @"<gml:FeatureCollection xmlns:gml='http://www.opengis.net/gml' xmlns:a='urn:a'>
  <gml:featureMember><a:Luk gml:id='L1'><a:geom><gml:Curve><gml:segments><gml:Arc><gml:posList>0 0 1 1 2 0</gml:posList></gml:Arc></gml:segments></gml:Curve></a:geom></a:Luk></gml:featureMember>
  <gml:featureMember><a:Opis gml:id='O1'><a:TEKST>bez geometrii</a:TEKST></a:Opis></gml:featureMember>
  <gml:featureMember><a:Pkt gml:id='P1'><a:geom><gml:Point><gml:pos>3 4</gml:pos></gml:Point></a:geom></a:Pkt></gml:featureMember>
</gml:FeatureCollection>";
            using (var d = new Drawing(withPlugin: true))
            {
                // The Arc and the feature with no geometry are logged but not drawn, and the 2D
                // pos gets Z 0. The total counts all three features.
                string log = Import(d, Temp(gml), "Normalna");

                Assert.Equal(new[] { "point 3,4,0" }, Look(d));
                Assert.Contains("Luk L1: nie można narysować geometrii Curve", log);
                Assert.Contains("Opis O1: pominięty, brak geometrii do narysowania", log);
                Assert.Contains("narysowano 1 z 3", log);

                // The output so far is kept, so only text printed by the second import is
                // searched.
                string output = d.Output;
                // An OWS exception report draws nothing, leaving only the earlier point. Its text
                // is both logged as an exception and printed.
                log = Import(d, Temp("<ows:ExceptionReport xmlns:ows='http://www.opengis.net/ows'><ows:Exception><ows:ExceptionText>Bad BBOX</ows:ExceptionText></ows:Exception></ows:ExceptionReport>"), "");

                Assert.Single(Look(d));
                Assert.Contains("GML_Import: System.Exception: Bad BBOX", log);
                Assert.Contains("Bad BBOX", d.Output.Substring(output.Length));
            }
        }

        [Fact]
        public void AnEntityThatCannotBeExported_IsWarnedOf_CancelWritesNothing_AndTheExporterLeavesItOut()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                string point = d.Create("POINT", "1,2");
                string text = d.Create("TEXT", "0,0", "", "", "Opis");
                string file = Temp();

                // Exporting with the text entity brings two message boxes, and the export ends
                // without creating the file.
                int boxes = d.MessageBoxes;
                Export(d, file, point, text);

                Assert.Equal(boxes + 2, d.MessageBoxes);
                Assert.False(File.Exists(file));

                using (Transaction tr = d.Db.TransactionManager.StartTransaction())
                {
                    // Calling GML_Exporter directly goes past the warning. AllItemsAreValid still
                    // reports the text, yet Evaluate writes a file that holds only the point.
                    var exporter = new GML_Exporter { Path = file, Items = new ObjectIdCollection(new[] { d.Id(point), d.Id(text) }), tr = tr };
                    Assert.False(exporter.AllItemsAreValid());
                    exporter.Evaluate();
                }
                // Importing that file draws one feature of one: a point at Z 0, placed after the
                // two originals.
                Assert.Contains("narysowano 1 z 1", Import(d, file, ""));
                Assert.Equal("point 1,2,0", Look(d).Last());
            }
        }
    }
}
