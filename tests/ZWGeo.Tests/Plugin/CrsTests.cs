/*
 * Tests the coordinate-system part of the plug-in: reprojection through DotSpatial for every named
 * EPSG code and every calculator system, and the commands that choose the active system or mark a
 * typed point. The commands open modal list dialogs, so each test first calls Answer, whose timer
 * finds the dialog and clicks a button while the command waits. Each test opens a fresh Drawing
 * with the plug-in, and the tests check the state it keeps: ActiveCRS.CRS, the calculator's saved
 * system, and the entities in the current space.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CSCalculator;
using DotSpatial.Projections;
using GIS.CRC;
using Xunit;
using ZW_CRS;
using ZWCSCalculator;
using ZWGIS;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGeo.Tests.Plugin
{
    /// <summary>
    /// Reference coordinates (east, north) were computed with PROJ 9.1's cs2cs from the same WGS 84
    /// points, with the EPSG transformations for Poland (Pulkovo 1942(58) to WGS 84 (1)).
    /// </summary>
    public class CrsTests
    {
        /// <summary>
        /// This subclass only exposes the protected askForParams; Evaluate is called as it stands.
        /// </summary>
        class SetSystem : SetActiveSystem_cmd
        {
            public ErrorStatus AskForParams() => askForParams();
        }

        class Mark : CSMark_cmd
        {
            public ErrorStatus AskForParams() => askForParams();
            /// <summary>
            /// CSMark_cmd's Evaluate is a non-public instance method, so reflection reaches it. A
            /// missing method would throw a NullReferenceException at the Invoke call.
            /// </summary>
            public void Evaluate() => typeof(CSMark_cmd).GetMethod("Evaluate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
        }

        /// <summary>
        /// Each entry holds a WGS 84 latitude and longitude and the expected east and north in that
        /// code's system. The 13 named codes and the 15 calculator codes must all be keys, or the
        /// lookup throws KeyNotFoundException. The entry for 4326 maps a point to itself. Each of
        /// the three UTM points lies on its zone's central meridian, which gives the fixed easting
        /// of 500000 and the same northing in every zone.
        /// </summary>
        static readonly Dictionary<int, double[]> Wgs84To = new Dictionary<int, double[]>
        {   // code: lat, lon, east, north
            [2176] = new[] { 51.5, 15.2, 5513887.0276, 5707291.7262 },
            [2177] = new[] { 52.5, 18.3, 6520371.4773, 5818573.8484 },
            [2178] = new[] { 52.0, 21.0, 7500000.0000, 5762899.7724 },
            [2179] = new[] { 50.5, 23.5, 8464528.0959, 5596152.4825 },
            [2180] = new[] { 52.0, 19.5, 534314.8658, 459427.1971 },
            [3120] = new[] { 50.3, 21.5, 4666804.9871, 5430969.2690 },
            [2172] = new[] { 53.2, 21.8, 4622982.7342, 5828105.8531 },
            [2173] = new[] { 53.7, 16.5, 3467558.6537, 6012137.8450 },
            [2174] = new[] { 51.2, 16.2, 3670124.7831, 5574771.2872 },
            [2175] = new[] { 50.3, 19.0, 240093.0070, 874256.4549 },
            [3333] = new[] { 52.0, 15.5, 3534464.5560, 5763603.9040 },
            [3334] = new[] { 52.0, 20.5, 4465785.0433, 5763592.8560 },
            [32633] = new[] { 52.0, 15.0, 500000.0, 5761038.2126 },
            [32634] = new[] { 52.0, 21.0, 500000.0, 5761038.2126 },
            [32635] = new[] { 52.0, 27.0, 500000.0, 5761038.2126 },
            [4326] = new[] { 52.0, 21.0, 21.0, 52.0 },
        };

        /// <summary>
        /// Both axes must lie within the tolerance. The default of 0.01 suits metres; the
        /// back-conversion to degrees passes 1e-6.
        /// </summary>
        static void Near(double east, double north, Point3d p, double tolerance = 0.01) =>
            Assert.True(Math.Abs(p.X - east) < tolerance && Math.Abs(p.Y - north) < tolerance, $"expected {east}, {north}; got {p}");

        /// <summary>Does act to the first dialog with a list that opens, from a timer started before it.</summary>
        static void Answer(Action<Form, ListBox> act)
        {
            // The timer's ticks fire on the UI thread. They run while a modal dialog's message
            // loop is active, and while the host pumps messages as it waits for input. The first
            // tick that finds an open form with a ListBox disposes the timer before it acts, so
            // act runs only once. Answer must therefore be called before the command opens its
            // dialog.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Controls.OfType<ListBox>().Any());
                if (f == null) return;
                timer.Dispose();
                act(f, f.Controls.OfType<ListBox>().First());
            };
            timer.Start();
        }

        /// <summary>
        /// The button is matched by its exact text, and First throws if no such button exists.
        /// </summary>
        static void Click(Form f, string text) => f.Controls.OfType<Button>().First(b => b.Text == text).PerformClick();

        /// <summary>
        /// Collects only the entities of type T in the current space, as read in their own
        /// transaction.
        /// </summary>
        static List<T> All<T>(Drawing d) where T : Entity
        {
            using (Transaction tr = d.Db.TransactionManager.StartTransaction())
                return ((BlockTableRecord)tr.GetObject(d.Db.CurrentSpaceId, OpenMode.ForRead)).Cast<ObjectId>()
                    .Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<T>().ToList();
        }

        [Fact]
        public void EveryNamedCode_AndEverySystemOfTheCalculator_ReprojectsFromWgs84AndBack()
        {
            using (new Drawing(withPlugin: true))
            {
                var named = NamedProjections.Read(ZWGeoApp.NamedProjectionsPath);
                var codes = named.Names.Select(named.Code).ToList();
                // Thirteen named codes are expected. The 15 calculator systems add their codes
                // after them, so some codes may repeat.
                Assert.Equal(13, codes.Count);
                var systems = new CSSystem[] { new CS2000_15(), new CS2000_18(), new CS2000_21(), new CS2000_24(), new CS1992(),
                    new CS1965_1(), new CS1965_2(), new CS1965_3(), new CS1965_4(), new CS1965_5(), new CS1942_15(), new CS1942_21(),
                    new CSUTM_33(), new CSUTM_34(), new CSUTM_35() };
                codes.AddRange(systems.Select(s => s.Projection().AuthorityCode));

                ProjectionInfo wgs84 = ProjectionInfo.FromEpsgCode(4326);
                foreach (int code in codes)
                {
                    double[] r = Wgs84To[code];
                    ProjectionInfo target = ProjectionInfo.FromEpsgCode(code);
                    Assert.Equal(code, target.AuthorityCode);
                    // The point is given as X = longitude and Y = latitude, with Z = 7. Z must
                    // come back unchanged, and converting back must return the longitude and
                    // latitude to within 1e-6 degrees.
                    Point3d p = ZWPointConverter.Convert(new Point3d(r[1], r[0], 7), wgs84, target);
                    Near(r[2], r[3], p);
                    Assert.Equal(7, p.Z);
                    Near(r[1], r[0], ZWPointConverter.Convert(p, target, wgs84), 1e-6);
                }
                // The null system has no projection, and that is why it is left out of the list
                // above.
                Assert.Null(new CSNullSystem().Projection());
            }
        }

        [Fact]
        public void CSSystem_ListsTheNamedProjections_WithTheActiveOneChosen_AndCancelKeepsIt()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                Assert.Null(ActiveCRS.CRS);
                string[] shown = null;
                // chosen starts as an empty string rather than null. Assert.Null(chosen) then
                // proves that the dialog ran and showed nothing selected while no system was
                // active.
                object chosen = "";
                Answer((f, list) => { shown = list.Items.Cast<string>().ToArray(); chosen = list.SelectedItem; list.SelectedItem = "Układ 1992 (EPSG:2180)"; Click(f, "Wybierz"); });
                var cmd = new SetSystem();
                Assert.Equal(ErrorStatus.OK, cmd.AskForParams());
                Assert.Equal(ErrorStatus.OK, cmd.Evaluate());
                Assert.Equal(13, shown.Length);
                Assert.Equal("Układ 2000 strefa 5 (EPSG:2176)", shown[0]);
                Assert.Null(chosen);
                Assert.Equal(2180, ActiveCRS.CRS.AuthorityCode);

                // On the second run the list preselects the active 1992 entry. Cancelling makes
                // AskForParams fail and Evaluate return Canceled, and ActiveCRS keeps EPSG:2180.
                Answer((f, list) => { chosen = list.SelectedItem; list.SelectedIndex = 0; Click(f, "Anuluj"); });
                cmd = new SetSystem();
                Assert.NotEqual(ErrorStatus.OK, cmd.AskForParams());
                Assert.Equal(ErrorStatus.Canceled, cmd.Evaluate());
                Assert.Equal("Układ 1992 (EPSG:2180)", chosen);
                Assert.Equal(2180, ActiveCRS.CRS.AuthorityCode);
            }
        }

        [Fact]
        public void CSMark_MarksTheTypedPointInTheActiveSystem_AndCentresTheView()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                ActiveCRS.CRS = ProjectionInfo.FromEpsgCode(2180);
                string button = null;
                // The typed coordinates are read in the system chosen here, WGS 84. The active
                // system, 1992, is where the point lands.
                Answer((f, list) => { button = f.AcceptButton is Button b ? b.Text : null; list.SelectedItem = "WGS 84 (EPSG:4326)"; Click(f, "Oznacz"); });
                var cmd = new Mark();
                // The first two answers are rejected, since one gives a single number and the
                // other a non-number. The third answer, with a height of 100, is accepted, which
                // makes three prompts in all.
                d.Input("21", "x,52", "21.0,52.0,100");
                var culture = CultureInfo.CurrentCulture;
                CultureInfo.CurrentCulture = new CultureInfo("pl-PL");  // a comma is its decimal separator
                try { Assert.Equal(ErrorStatus.OK, cmd.AskForParams()); }
                finally { CultureInfo.CurrentCulture = culture; }
                cmd.Evaluate();

                Assert.Equal("Oznacz", button);
                // Splitting on the prompt gives one more piece than there are prompts, so the
                // count is three.
                Assert.Equal(3, d.Output.Split(new[] { "Podaj współrzędne x,y:" }, StringSplitOptions.None).Length - 1);
                DBPoint point = All<DBPoint>(d).Single();
                Near(637253.1611, 461197.2429, point.Position);
                // The typed height of 100 is dropped, and the point lies at Z = 0.
                Assert.Equal(0, point.Position.Z);
                DBText label = All<DBText>(d).Single();
                Assert.Equal(point.Position, label.Position);
                Assert.Equal("WGS 84 (EPSG:4326): 21, 52", label.TextString);
                Point2d centre = d.Session.Document.Editor.GetCurrentView().CenterPoint;
                Near(637253.1611, 461197.2429, new Point3d(centre.X, centre.Y, 0));
            }
        }

        [Fact]
        public void CSMark_EscapeAtTheCoordinatesOrInTheDialog_MarksNothing()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                Answer((f, list) => { list.SelectedIndex = 0; Click(f, "Oznacz"); });
                var cmd = new Mark();
                d.Input("*cancel*");
                Assert.Equal(ErrorStatus.UserBreak, cmd.AskForParams());
                cmd.Evaluate();

                // ProcessDialogKey is protected, so reflection sends Escape to it as the key
                // itself would be handled. Assert.Empty then shows that neither run drew anything.
                Answer((f, list) => { list.SelectedIndex = 0; typeof(Form).GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { Keys.Escape }); });
                cmd = new Mark();
                Assert.Equal(ErrorStatus.UserBreak, cmd.AskForParams());
                Assert.Empty(All<Entity>(d));
            }
        }

        [Fact]
        public void CalculatorPoints_GoFromAnyListedSystemToAnother_GeodeticXNorth_TheDrawingXEast()
        {
            using (new Drawing(withPlugin: true))
            {
                // Zone IV of 1965 (stereographic, Pulkovo) to zone 5 of 2000; the reference is PROJ's
                // pipeline through Pulkovo 1942(58) to ETRS89 (1).
                Near(5583866.7811, 5674583.3362, CSPointTransformator.Transform(new Point3d(3670124.7831, 5574771.2872, 3), new CS1965_4(), new CS2000_15()));

                // CSPoint takes the geodetic order, with X as north and Y as east. The check
                // therefore swaps them into the drawing's X-east order. The result matches the
                // 1992 place expected from the same point in the CSMark test.
                CSPoint utm = new CSPoint(5761038.2126, 500000.0, new CSUTM_34());
                CSPoint pl92 = CSCalculate.To(utm, new CS1992());
                Assert.IsType<CS1992>(pl92.System);
                Near(637253.1611, 461197.2429, new Point3d(pl92.Y, pl92.X, 0));

                // A point in the null system is returned with its coordinates unchanged.
                CSPoint same = CSCalculate.To(new CSPoint(1, 2, new CSNullSystem()), new CS1992());
                Assert.Equal(new[] { 1.0, 2.0 }, new[] { same.X, same.Y });
            }
        }

        [Fact]
        public void SelectorForm_ReturnsTheChosenSystem_TheDrawingKeepsIt_AndFromTextReadsBackEveryListedOne()
        {
            var names = new List<string>();
            using (var d = new Drawing(withPlugin: true))
            using (var form = new CSSystemSelector_form("Układ"))
            {
                form.SetDefault(new CS1992());
                object preselected = null;
                form.Shown += (s, e) =>
                {
                    var list = form.Controls.OfType<ListBox>().First();
                    names = list.Items.Cast<string>().ToList();
                    // Single demands exactly one checked item, and that item is the default set
                    // through SetDefault.
                    preselected = ((CheckedListBox)list).CheckedItems.Cast<object>().Single();
                    list.SelectedItem = "CS1965/3";
                    Click(form, "Wybierz");
                };
                Assert.Equal(DialogResult.OK, form.ShowDialog());
                Assert.Equal("CS1992", preselected);
                Assert.IsType<CS1965_3>(form.SelectedSystem());

                // Get returns the null system until Save has been called in this drawing.
                Assert.IsType<CSNullSystem>(ZWCSActiveSystem.Get());
                ZWCSActiveSystem.Save(form.SelectedSystem());
                Assert.IsType<CS1965_3>(ZWCSActiveSystem.Get());
            }
            // The names are asserted after the form is disposed. Each of the 15 must parse back to
            // a system whose text is the same, and each must map to its own type.
            Assert.Equal(15, names.Count);
            foreach (string name in names)
                Assert.Equal(name, CSSystemFactory.FromText(name).ToString());
            Assert.Equal(15, names.Select(n => CSSystemFactory.FromText(n).GetType()).Distinct().Count());
            // An unlisted name, or an empty one, gives the null system and does not throw.
            Assert.IsType<CSNullSystem>(CSSystemFactory.FromText("CS2000/7"));
            Assert.IsType<CSNullSystem>(CSSystemFactory.FromText(""));
        }
    }
}
