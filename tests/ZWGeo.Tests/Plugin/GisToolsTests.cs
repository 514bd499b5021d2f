/*
 * Tests for plug-in tools that read records attached to entities: the table report, labels,
 * attribute queries, selection by area and elevation by attribute. Records are written directly
 * with ShpDataAppender, and commands are driven by calling their non-public steps through
 * reflection or subclasses. Prompt answers go through the Drawing's input queue, and dialogs are
 * operated by a WinForms timer polling the open forms. Results are read back from the current
 * space, the active pick set or entity properties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZWGIS;
using ZWGeo.ZWGis.Shp;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGeo.Tests.Plugin
{
    public class GisToolsTests
    {
        /// <summary>Writes a record onto the entity through the model's appender.</summary>
        static void Attach(Drawing d, string handle, string table, params object[] nameValue)
        {
            // nameValue alternates names and values, and each column is typed by its value: ("NR",
            // "12/3", "POW", 150.5) gives NR as String and POW as Double.
            var t = new DataTable();
            for (int i = 0; i < nameValue.Length; i += 2)
                t.Columns.Add((string)nameValue[i], nameValue[i + 1].GetType());
            using (Transaction tr = d.Db.TransactionManager.StartTransaction())
            {
                // The odd positions are the values, passed in column order.
                new ShpDataAppender(d.Id(handle), tr).AppendData(table, t.Columns, nameValue.Where((v, i) => i % 2 == 1).ToArray());
                tr.Commit();
            }
        }

        /// <summary>Runs the action on the first shown form that matches, from a timer started before the dialog.</summary>
        static void OnDialog(Func<Form, bool> match, Action<Form> act)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Only visible forms count, so a form that exists but is not yet shown is passed
                // over until a later tick.
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && match(x));
                if (f == null) return;
                // Disposing on the first match makes act run once only.
                timer.Dispose();
                act(f);
            };
            timer.Start();
        }

        /// <summary>
        /// Takes the first match anywhere in the form's control tree.
        /// </summary>
        static T Find<T>(Form f, string name) where T : Control => (T)f.Controls.Find(name, true)[0];

        /// <summary>A private step of the command (of its own class, or of the base of a test subclass).</summary>
        static object Call(object o, string method, params object[] args) =>
            (o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic) ?? o.GetType().BaseType.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)).Invoke(o, args);

        static List<T> All<T>(Drawing d) where T : Entity
        {
            // Entities come in the block record's order, which the tests take as creation order.
            using (Transaction tr = d.Db.TransactionManager.StartTransaction())
                return ((BlockTableRecord)tr.GetObject(d.Db.CurrentSpaceId, OpenMode.ForRead)).Cast<ObjectId>()
                    .Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<T>().ToList();
        }

        class TableCommand : Shp_TableReport_cmd
        {
            /// <summary>The steps of initialize after the licence check, then evaluate.</summary>
            public ErrorStatus Steps()
            {
                // The items prompt is answered by the first queued line of handles.
                ErrorStatus st = askForItems(ZWGis_Text.Get("IDS_Table_SelEntities_Prompt"));
                if (st != ErrorStatus.OK) return st;
                // The transaction is open before the column question and evaluate, both of which
                // run inside it.
                startTransaction();
                // These steps are private on Shp_TableReport_cmd, so Call falls back from this
                // subclass to its base type.
                st = (ErrorStatus)Call(this, "askForColumnsToInsert");
                return st != ErrorStatus.OK ? st : (ErrorStatus)Call(this, "evaluate");
            }
        }

        [Fact]
        public void ZWGisTable_AllOrPickedColumns_ARowPerEntityUnderTheFirstTable_PlacedAtThePoint_AndNoDataGivesTheMessage()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                string a = d.Create("POINT", "0,0"), b = d.Create("POINT", "5,0"), bare = d.Create("POINT", "9,9");
                Attach(d, a, "DZIALKI", "NR", "12/3", "POW", 150.5);
                Attach(d, b, "BUDYNKI", "NR", "7", "KOND", 3);

                // Three answers: the items, an empty line for the column choice, which gives all
                // columns, and the insertion point 20,30.
                d.Input(a + " " + b + " " + bare, "", "20,30");
                Assert.Equal(ErrorStatus.OK, new TableCommand().Steps());
                Table t = All<Table>(d).Single();
                Assert.Equal(new Point3d(20, 30, 0), t.Position);
                // The cells are read row by row over 4 rows of 3: the table of the first entity,
                // then the column names NR, POW, KOND in first-seen order, then a row for each
                // entity with data, blank where it lacks a column; bare gets no row.
                Assert.Equal(new[] { "DZIALKI", "", "", "NR", "POW", "KOND", "12/3", "150.5", "", "7", "", "3" },
                    Enumerable.Range(0, 12).Select(i => t.Cells[i / 3, i % 3].TextString));
                // The expected text height works out to 1.875.
                Assert.Equal(0.025 * 75, t.Cells[2, 0].TextHeight);

                // Picked columns: the dialog lists every column; only the checked one is drawn.
                OnDialog(f => f.Controls.OfType<CheckedListBox>().Any(), f =>
                {
                    var list = f.Controls.OfType<CheckedListBox>().Single();
                    // With b picked before a, b's columns NR and KOND come before a's POW; index 1
                    // is KOND.
                    Assert.Equal(new[] { "NR", "KOND", "POW" }, list.Items.Cast<string>());
                    list.SetItemChecked(1, true);
                    ((Button)f.AcceptButton).PerformClick();
                });
                // "Wybrane" answers the column question, which opens the checklist dialog.
                d.Input(b + " " + a, "Wybrane", "0,0");
                Assert.Equal(ErrorStatus.OK, new TableCommand().Steps());
                Table picked = All<Table>(d).Last();
                Assert.Equal(1, picked.Columns.Count);
                // One column: b's table BUDYNKI as the title, the header KOND, b's 3, and a blank
                // for a, which has no KOND.
                Assert.Equal(new[] { "BUDYNKI", "KOND", "3", "" }, Enumerable.Range(0, 4).Select(i => picked.Cells[i, 0].TextString));

                int boxes = d.MessageBoxes;
                var cmd = new TableCommand();
                d.Input(bare, "");
                // bare alone has no data, so the result is InvalidInput and no third table is
                // drawn.
                Assert.Equal(ErrorStatus.InvalidInput, cmd.Steps());
                Assert.Equal(2, All<Table>(d).Count);
                Assert.True(d.MessageBoxes >= boxes + 2, "the licence message and the no-data message");
            }
        }

        class LabelCommand : Label_cmd
        {
            /// <summary>
            /// The subclass exposes the protected steps and the Options the command holds.
            /// </summary>
            public ErrorStatus AskForParams() => askForParams();
            public ErrorStatus Evaluate() => evaluate();
            public GIS.Label_options Kept => Options;
        }

        [Fact]
        public void ShpLabel_WritesThePickedAttributeAtEachPlace_InTheStyle_KeptForTheNextRun_AndLtestWritesAll()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                // The empty line ends the polyline after its three vertices.
                string p = d.Create("POINT", "3,4"), pl = d.Create("PLINE", "0,0", "10,0", "10,6", ""), bare = d.Create("POINT", "1,1");
                Attach(d, p, "ULICE", "NAZWA", "Lipowa", "SZER", 6.5);
                Attach(d, pl, "ULICE", "NAZWA", "Polna", "SZER", 4.0);

                OnDialog(f => f is Shp_Label_options_dlg, f =>
                {
                    // The attribute list holds the picked entities' columns, and the style starts
                    // as Standard.
                    Assert.Equal(new[] { "NAZWA", "SZER" }, Find<ComboBox>(f, "attribute").Items.Cast<string>());
                    Assert.Equal("Standard", Find<ComboBox>(f, "style").Text);
                    Find<ComboBox>(f, "attribute").SelectedItem = "SZER";
                    Find<ComboBox>(f, "style").Text = "Opisy";
                    ((Button)f.AcceptButton).PerformClick();
                });
                d.Input(p + " " + pl + " " + bare);
                var cmd = new LabelCommand();
                Assert.Equal(ErrorStatus.OK, cmd.AskForParams());
                cmd.Evaluate();

                var texts = All<DBText>(d);
                // The SZER values are written as text: 6.5 as "6.5" and 4.0 as "4"; bare has no
                // data and gets no label.
                Assert.Equal(new[] { "6.5", "4" }, texts.Select(t => t.TextString));
                Assert.Equal(new Point3d(3, 4, 0), texts[0].Position);
                // The polyline's label sits at (5,3), the centre of its extents from (0,0) to
                // (10,6).
                Assert.Equal(new Point3d(5, 3, 0), texts[1].Position);
                // The style record is read back by its handle.
                Assert.Equal("Opisy", d.Read<TextStyleTableRecord, string>(texts[1].TextStyleId.Handle.ToString(), s => s.Name));
                // A fresh command already reads "Opisy", so the options outlast the run that set
                // them.
                Assert.Equal("Opisy", new LabelCommand().Kept.StyleName);

                // ltest adds a label of all the attribute values, joined by a space, for each
                // entity with data.
                d.Run("ltest");
                Assert.Equal(new[] { "6.5", "4", "Lipowa 6.5", "Polna 4" }, All<DBText>(d).Select(t => t.TextString));
            }
        }

        /// <summary>The handles, in creation order, that the dialog's query (conditions joined by AND) makes the pick set.</summary>
        static List<string> Query(Drawing d, string table, params string[] fieldOpValue)
        {
            string query = null;
            // Each triple selects a field and an operator, fills in a value and clicks "and", so
            // the conditions are joined before OK is pressed.
            OnDialog(f => f is ZWGis_Select_dlg, f =>
            {
                Find<ComboBox>(f, "table").SelectedItem = table;
                for (int i = 0; i < fieldOpValue.Length; i += 3)
                {
                    Find<ComboBox>(f, "field").SelectedItem = fieldOpValue[i];
                    Find<ComboBox>(f, "op").SelectedItem = fieldOpValue[i + 1];
                    Find<TextBox>(f, "value").Text = fieldOpValue[i + 2];
                    Find<Button>(f, "and").PerformClick();
                }
                ((Button)f.AcceptButton).PerformClick();
            });
            // The dialog is built on a transaction of its own, which is committed once the
            // selection is made.
            using (Transaction tr = d.Db.TransactionManager.StartTransaction())
            using (var dlg = new ZWGis_Select_dlg(tr))
            {
                Assert.Equal(DialogResult.OK, dlg.ShowDialog());
                query = dlg.Query();
                // The query is run against the chosen table's rows, and the ObjectIds found become
                // the pick set.
                SelectorByObjectIds(new ZwShp_Selector(dlg.ItemsByTable[dlg.SelectedTable].Table).Select(query));
                tr.Commit();
            }
            var pick = ZWLibrary.SSGet.GetActive();
            // Sorting by length and then by text puts hexadecimal handles in numeric order, which
            // is creation order here.
            return pick == null ? new List<string>() : pick.Cast<ObjectId>().Select(i => i.Handle.ToString()).OrderBy(h => h.Length).ThenBy(h => h).ToList();
        }

        static void SelectorByObjectIds(ObjectIdCollection ids) => ZWLibrary.SelectorByObjectIds.Select(ids);

        [Fact]
        public void ZWGisSelect_QuotesTexts_ComparesNumbers_JoinsWithAnd_AndNoMatchEmptiesThePickSet()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                string none = d.Create("POINT", "-1,0");
                string a = d.Create("POINT", "0,0"), b = d.Create("POINT", "1,0"), c = d.Create("POINT", "2,0"), other = d.Create("POINT", "3,0");
                // none has no SZER value, so it never matches a numeric comparison.
                Attach(d, none, "ULICE", "NAZWA", "Brak", "SZER", DBNull.Value);
                Attach(d, a, "ULICE", "NAZWA", "Lipowa", "SZER", 6.5);
                Attach(d, b, "ULICE", "NAZWA", "O'Hara", "SZER", 4.0);
                Attach(d, c, "ULICE", "NAZWA", "Lipowa", "SZER", 3.0);
                Attach(d, other, "BUDYNKI", "NAZWA", "Lipowa");

                Assert.Equal(new[] { a, c }, Query(d, "ULICE", "NAZWA", "=", "Lipowa"));
                // A quote inside the value must not break the query.
                Assert.Equal(new[] { b }, Query(d, "ULICE", "NAZWA", "=", "O'Hara"));
                // "3,5" is read as 3.5: a (6.5) and b (4.0) match, c (3.0) does not, and none has
                // no value.
                Assert.Equal(new[] { a, b }, Query(d, "ULICE", "SZER", ">", "3,5"));
                Assert.Equal(new[] { a, b, c }, Query(d, "ULICE", "SZER", "<", "10"));
                // "Lip*" matches a and c, and SZER <= 3 keeps only c.
                Assert.Equal(new[] { c }, Query(d, "ULICE", "NAZWA", "LIKE", "Lip*", "SZER", "<=", "3"));
                Assert.Equal(new[] { other }, Query(d, "BUDYNKI", "NAZWA", "<>", "Polna"));
                // LIKE on a number compares its text, so "6*" matches 6.5 only.
                Assert.Equal(new[] { a }, Query(d, "ULICE", "SZER", "LIKE", "6*"));
                Assert.Empty(Query(d, "ULICE", "SZER", ">", "100"));

                string h = d.Create("POINT", "4,0"), brak = d.Create("POINT", "5,0");  // H retyped: a number, then a text
                Attach(d, h, "RZEDNE", "H", 12.5);
                Attach(d, brak, "RZEDNE", "H", "brak");
                // Only the record holding 12.5 matches; "brak" does not.
                Assert.Equal(new[] { h }, Query(d, "RZEDNE", "H", "=", "12.5"));

                string whole = d.Create("POINT", "6,0"), real = d.Create("POINT", "7,0");  // H retyped: a whole, then a real number
                Attach(d, whole, "WYS", "H", 9);
                Attach(d, real, "WYS", "H", 12.5);
                // The comparison stays numeric: 9 is not above 10 and 12.5 is.
                Assert.Equal(new[] { real }, Query(d, "WYS", "H", ">", "10"));
            }
        }

        [Fact]
        public void ZWGisSelectByArea_PicksTheEntitiesWithDataWhollyInsideTheOutline()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                string outline = d.Create("PLINE", "0,0", "10,0", "10,10", "0,10", "close");
                string inside = d.Create("POINT", "5,5"), outside = d.Create("POINT", "15,5"), bare = d.Create("POINT", "2,2");
                string within = d.Create("PLINE", "1,1", "4,4", ""), across = d.Create("PLINE", "8,8", "12,8", "");
                foreach (string h in new[] { inside, outside, within, across, outline })
                    Attach(d, h, "T", "ID", 1);

                var cmd = new Shp_SelectByArea_cmd();
                // The queued outline then answers askForItem.
                d.Run("SELECT", inside + " " + outside, "");  // a pick set of two: the outline is asked
                d.Input(outline);
                Assert.Equal(ErrorStatus.OK, (ErrorStatus)Call(cmd, "askForItem"));
                Call(cmd, "evaluate");

                // outside lies beyond the outline, across crosses its edge, bare has no data, and
                // the outline itself is not picked.
                Assert.Equal(new[] { inside, within }, ZWLibrary.SSGet.GetActive().Cast<ObjectId>().Select(i => i.Handle.ToString()));
            }
        }

        [Fact]
        public void ShpElevation_RaisesEachEntityToItsValue_AndLeavesOneWithoutANumber()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                // The third coordinate is each point's starting Z.
                string real = d.Create("POINT", "0,0,1"), text = d.Create("POINT", "1,0"), word = d.Create("POINT", "2,0,4");
                string pl = d.Create("PLINE", "0,0", "5,5", ""), bare = d.Create("POINT", "3,0,2");
                Attach(d, real, "PKT", "H", 12.5);
                Attach(d, text, "PKT", "H", "7,25");
                Attach(d, word, "PKT", "H", "brak");
                Attach(d, pl, "PKT", "H", 3);

                // The command's constructor is non-public, so it is created with nonPublic set to
                // true.
                var cmd = Activator.CreateInstance(typeof(Shp_ElevationByData_cmd), true);
                Type type = cmd.GetType();
                Func<string, MethodInfo> method = n => type.GetMethod(n, BindingFlags.Instance | BindingFlags.NonPublic);
                // The handles answer the selection and "h" names the attribute, matching the
                // column H.
                d.Input(string.Join(" ", real, text, word, pl, bare), "h");
                Assert.Equal(ErrorStatus.OK, (ErrorStatus)method("SelectItems").Invoke(cmd, null));
                // SelectItems has filled these private fields, which Init is then given.
                var elevation = (ZWGIS.SHP.services.ElevationBySHPAttributeSelected)type.GetField("elevation", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(cmd);
                var items = (ObjectIdCollection)type.GetField("items", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(cmd);
                using (Transaction tr = d.Db.TransactionManager.StartTransaction())
                    Assert.Equal(ErrorStatus.OK, elevation.Init(items, tr));
                method("Evaluate").Invoke(cmd, null);

                // The text "7,25" is read as 7.25; word ("brak") and bare (no data) keep their Z
                // of 4 and 2.
                Assert.Equal(new double[] { 12.5, 7.25, 4, 2 }, new[] { real, text, word, bare }.Select(h => d.Read<DBPoint, double>(h, p => p.Position.Z)));
                // For the polyline it is Elevation that takes the value 3.
                Assert.Equal(3, d.Read<Polyline, double>(pl, p => p.Elevation));

                // A selection of only bare, which has no data, makes Init return InvalidInput.
                using (Transaction tr = d.Db.TransactionManager.StartTransaction())
                    Assert.Equal(ErrorStatus.InvalidInput, elevation.Init(new ObjectIdCollection { d.Id(bare) }, tr));
            }
        }
    }
}
