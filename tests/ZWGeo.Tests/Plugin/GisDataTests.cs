/*
 * Tests for the GIS data commands of the plug-in: building tables and columns in the table-creator
 * dialog, attaching a table's default record to entities, cloning one entity's record onto others,
 * and detaching records. Each test opens a Drawing with the plug-in loaded, saves tables through
 * ShpTables and writes records through ShpDataAppender, then drives a command subclass that
 * exposes its protected steps. Prompt answers are queued with Input, and modal dialogs are
 * operated from a WinForms timer while the command blocks in them. Results are read back through
 * ShpEntityFactory or found among the localized messages in the Drawing's Output.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZWGIS;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGeo.Tests.Plugin
{
    public class GisDataTests
    {
        /// <summary>
        /// Exposes the protected evaluate of the table-creator command so a test can call it
        /// directly and read its status.
        /// </summary>
        class TableEdit : Gis_TableCreator_cmd
        {
            public ErrorStatus Evaluate() => evaluate();
        }

        /// <summary>The commands' steps after the licence check: Init's initData, then Run's evaluate and Print.</summary>
        class Attach : Shp_Data_Attach_cmd
        {
            public ErrorStatus Steps()
            {
                // When initData fails, its status is printed and returned, and evaluate never
                // runs.
                ErrorStatus es = initData();
                if (es != ErrorStatus.OK) { Print(es); return es; }
                Print(es = evaluate());
                return es;
            }
        }

        /// <summary>
        /// The same two steps as Attach, on the clone command.
        /// </summary>
        class Clone : Shp_Data_Clone_cmd
        {
            public ErrorStatus Steps()
            {
                ErrorStatus es = initData();
                if (es != ErrorStatus.OK) { Print(es); return es; }
                Print(es = evaluate());
                return es;
            }
        }

        class Detach : Gis_Data_Detach_cmd
        {
            public ErrorStatus Steps()
            {
                // evaluate runs inside the transaction opened here, and finalize ends it after the
                // status is printed.
                startTransaction();
                ErrorStatus es = evaluate();
                // Print is non-public on Gis_Data_Detach_cmd, so it is found by reflection on that
                // type with its ErrorStatus parameter list given exactly.
                typeof(Gis_Data_Detach_cmd).GetMethod("Print", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(ErrorStatus) }, null)
                    .Invoke(this, new object[] { es });
                finalize();
                return es;
            }
        }

        /// <summary>Runs act on the first form of type T that shows, from a timer started now.</summary>
        static Timer OnForm<T>(Action<T> act) where T : Form
        {
            // A WinForms timer ticks on the UI thread, and a modal dialog keeps pumping messages
            // while ShowDialog blocks the test, so the tick can reach the open dialog.
            var t = new Timer { Interval = 20 };
            t.Tick += (s, e) =>
            {
                // Stopping before act keeps a dialog that is still open while act runs from being
                // handled a second time.
                if (Application.OpenForms.OfType<T>().FirstOrDefault() is T f) { t.Stop(); act(f); }
            };
            t.Start();
            return t;
        }

        /// <summary>
        /// Find searches child controls recursively, and Single throws unless exactly one control
        /// has the name, so a renamed control fails the test here.
        /// </summary>
        static C Get<C>(Form f, string name) where C : Control => (C)f.Controls.Find(name, true).Single();

        /// <summary>
        /// Each triple is a column's name, type and default; a null default becomes DBNull.Value.
        /// Saving a name that is already saved gives that table the new columns, which the clone
        /// test relies on.
        /// </summary>
        static void Table(string name, params (string Name, Type Type, object Default)[] columns)
        {
            var t = new DataTable(name);
            foreach (var c in columns) t.Columns.Add(c.Name, c.Type).DefaultValue = c.Default ?? DBNull.Value;
            ShpTables.Save(t);
        }

        static void Record(Drawing d, string handle, string table, params object[] values)
        {
            using (Transaction tr = d.Db.TransactionManager.StartTransaction())
            {
                // A table that was never saved is written with a single NUMER column, so a record
                // can still be placed on the entity.
                var columns = (new ShpTables().Get(table) ?? new DataTable { Columns = { "NUMER" } }).Columns;
                new ShpDataAppender(d.Id(handle), tr).AppendData(table, columns, values);
                tr.Commit();
            }
        }

        /// <summary>
        /// Tests expect null for an entity that cannot carry data, such as TEXT, and a non-null
        /// entity whose Data is null once its record is gone.
        /// </summary>
        static ShpEntity Entity(Drawing d, string handle)
        {
            using (Transaction tr = d.Db.TransactionManager.StartTransaction())
                return ShpEntityFactory.Create(d.Id(handle), tr);
        }

        /// <summary>
        /// Formats each column as "name type default", joined by ';', in the invariant culture, so
        /// a default of 1.5 reads "POW Double 1.5" on any machine.
        /// </summary>
        static string Columns(string table) =>
            string.Join(";", new ShpTables().Get(table).Columns.Cast<DataColumn>().Select(c => string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", c.ColumnName, c.DataType.Name, c.DefaultValue)));

        [Fact]
        public void TableEdit_AddsTablesAndColumns_OkKeepsThem_CancelChangesNothing()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                // The dialog must list this already saved table when it opens.
                Table("DROGI", ("NR", typeof(string), null));
                // Type index 1 gives Int32 and 2 gives Double, as the Columns check below shows.
                void Column(Form f, string name, int type, string def, string button)
                {
                    Get<TextBox>(f, "columnName_edit").Text = name;
                    Get<ComboBox>(f, "columnType_list").SelectedIndex = type;
                    Get<TextBox>(f, "columnDefault_edit").Text = def;
                    Get<Button>(f, button).PerformClick();
                }
                var cmd = new TableEdit();
                // Counted from here, so only the box reporting KLASA's bad default is added.
                int boxes = d.MessageBoxes;
                // The handler is in place before Evaluate blocks in ShowDialog; disposing the
                // timer afterwards stops it even if no dialog showed.
                using (OnForm<ZwShp_TableCreator_dlg>(f =>
                {
                    Assert.Equal(new[] { "DROGI" }, Get<ListBox>(f, "tables_list").Items.Cast<string>());
                    Get<TextBox>(f, "tableName_edit").Text = "DZIALKI";
                    Get<Button>(f, "addTable_button").PerformClick();
                    Column(f, "NUMER", 0, "brak", "addColumn_button");
                    Column(f, "POW", 2, "1,5", "addColumn_button");   // a decimal comma, as a point
                    Column(f, "H", 2, "2.5", "addColumn_button");
                    Column(f, "KLASA", 1, "x", "addColumn_button");      // no int: reported, not added
                    Column(f, "TMP", 0, "", "addColumn_button");
                    Column(f, "NR", 1, "7", "changeColumn_button");      // TMP renamed and retyped
                    // Index 0 is NUMER, the first column added, so after removal POW, H and NR
                    // remain in that order.
                    Get<ListBox>(f, "columns_list").SelectedIndex = 0;
                    Get<Button>(f, "removeColumn_button").PerformClick();
                    Get<Button>(f, "IDOK").PerformClick();
                }))
                    Assert.Equal(ErrorStatus.OK, cmd.Evaluate());

                Assert.Equal(new[] { "DROGI", "DZIALKI" }, new ShpTables().Names);
                // Both "1,5" and "2.5" are stored as the double 1.5 and 2.5.
                Assert.Equal("POW Double 1.5;H Double 2.5;NR Int32 7", Columns("DZIALKI"));
                Assert.Equal(boxes + 1, d.MessageBoxes);                  // the bad default

                // A second run adds BUDYNKI and then cancels: UserBreak is returned and no table
                // is saved.
                using (OnForm<ZwShp_TableCreator_dlg>(f =>
                {
                    Get<TextBox>(f, "tableName_edit").Text = "BUDYNKI";
                    Get<Button>(f, "addTable_button").PerformClick();
                    Column(f, "ID", 1, "", "addColumn_button");
                    Get<Button>(f, "IDCANCEL").PerformClick();
                }))
                    Assert.Equal(ErrorStatus.UserBreak, new TableEdit().Evaluate());
                Assert.Equal(new[] { "DROGI", "DZIALKI" }, new ShpTables().Names);
            }
        }

        [Fact]
        public void Attach_GivesValidEntitiesTheDefaults_AndAsksBeforeOverwriting()
        {
            // The first overwrite confirmation is answered Yes and the second No; the queue must
            // be empty at the end, so exactly two showed.
            var answers = new Queue<DialogResult>(new[] { DialogResult.Yes, DialogResult.No });
            var highlighted = new List<ObjectId>();
            using (var d = new Drawing(withPlugin: true))
            {
                d.Answer = f =>
                {
                    if (f.Text != ZWGis_Text.Get("IDS_ConfirmOverwriteData_Header")) return null;
                    highlighted.AddRange(ZWLibrary.SSGet.GetActive().Cast<ObjectId>());
                    return answers.Dequeue() == DialogResult.Yes ? "Yes" : "No";
                };
                Table("DROGI", ("NR", typeof(string), null));
                // These defaults are what every attached entity should receive: "brak", 0.5, and
                // DBNull for UWAGI, which has no default.
                Table("DZIALKI", ("NUMER", typeof(string), "brak"), ("POW", typeof(double), 0.5), ("UWAGI", typeof(string), null));
                string line = d.Create("LINE", "0,0", "4,0"), point = d.Create("POINT", "1,1"), text = d.Create("TEXT", "1,1", "2", "0", "abc");
                string yes = d.Create("POINT", "2,2"), no = d.Create("POINT", "3,3");
                // yes and no already carry DROGI records, so attaching DZIALKI must ask before
                // overwriting them.
                Record(d, yes, "DROGI", "A1");
                Record(d, no, "DROGI", "A2");

                // All five handles on one line answer the selection prompt.
                d.Input(string.Join(" ", line, point, text, yes, no));
                using (OnForm<ZwShp_Table_Selector_dlg>(f =>
                {
                    // The selector opens on DROGI, and the test switches it to DZIALKI.
                    Assert.Equal("DROGI", Get<ComboBox>(f, "tables_list").SelectedItem);
                    Get<ComboBox>(f, "tables_list").SelectedItem = "DZIALKI";
                    Get<Button>(f, "IDOK").PerformClick();
                }))
                    Assert.Equal(ErrorStatus.OK, new Attach().Steps());

                // line and point had no record, and yes was answered Yes, so all three get
                // DZIALKI's defaults; no keeps its DROGI record.
                foreach (string h in new[] { line, point, yes })
                {
                    Assert.Equal("DZIALKI", Entity(d, h).Tablename);
                    Assert.Equal(new object[] { "brak", 0.5, DBNull.Value }, Entity(d, h).Data.Values);
                }
                Assert.Null(Entity(d, text));
                Assert.Equal("DROGI", Entity(d, no).Tablename);
                // yes and then no, in selection order: each confirmation highlighted just the
                // entity it asked about.
                Assert.Equal(new[] { d.Id(yes), d.Id(no) }, highlighted);
                Assert.Empty(answers);
                Assert.Contains(ZWGis_Text.Get("IDS_DataAttach_Confirm"), d.Output);
            }
        }

        [Fact]
        public void Attach_InADrawingWithoutTables_WarnsAndStops()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                // No table is saved and no input is queued; Attach stops with Exception and prints
                // the warning.
                Assert.Equal(ErrorStatus.Exception, new Attach().Steps());
                Assert.Contains(ZWGis_Text.Get("IDS_DataAttach_NoTableWarning"), d.Output);
            }
        }

        [Fact]
        public void Clone_CopiesTheBaseRecord_ByTheTablesColumnsAsTheyAreNow()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                Table("DZIALKI", ("NUMER", typeof(string), null), ("POW", typeof(double), null));
                string b = d.Create("POINT", "1,1"), line = d.Create("LINE", "0,0", "4,0");
                Record(d, b, "DZIALKI", "12/3", 250.0);
                // The base record holds NUMER and POW, but the table now holds POW and KW.
                Table("DZIALKI", ("POW", typeof(double), null), ("KW", typeof(string), "brak"));   // NUMER gone, KW added

                d.Input(b, line);
                Assert.Equal(ErrorStatus.OK, new Clone().Steps());
                // The copy follows the table's present columns: NUMER is dropped, POW keeps 250.0
                // from the base, and KW, which the base lacks, takes its default "brak".
                Assert.Equal(new Dictionary<string, object> { ["POW"] = 250.0, ["KW"] = "brak" }, Entity(d, line).Data);
                Assert.Contains(ZWGis_Text.Get("IDS_DataAttach_Confirm"), d.Output);
            }
        }

        [Fact]
        public void Clone_FromABaseWithoutData_OrWhoseTableIsMissing_WritesNothing()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                string b = d.Create("POINT", "1,1"), line = d.Create("LINE", "0,0", "4,0");
                // b has no record, so the base pick is refused with Cancel and the warning; only b
                // is queued.
                d.Input(b);
                Assert.Equal(ErrorStatus.Cancel, new Clone().Steps());
                Assert.Contains(ZWGis_Text.Get("IDS_SHP_DataClone_cmd_base_invalidSelection_warning"), d.Output);

                Table("DZIALKI", ("NUMER", typeof(string), null));
                // USUNIETA is not saved, so Record writes it with a single NUMER column.
                Record(d, b, "USUNIETA", "12/3");                     // a record of a table the drawing does not hold
                d.Input(b, line);
                // The base's table is missing from the drawing, so the result is InvalidInput and
                // line gets no Data.
                Assert.Equal(ErrorStatus.InvalidInput, new Clone().Steps());
                Assert.Null(Entity(d, line).Data);
            }
        }

        [Fact]
        public void Detach_RemovesTheRecords_AndPrintsTheStatus()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                string point = d.Create("POINT", "1,1"), line = d.Create("LINE", "0,0", "4,0"), text = d.Create("TEXT", "1,1", "2", "0", "abc");
                d.Input(point);
                // With no table saved, Detach returns NotATable and prints the HasNoDB warning.
                Assert.Equal(ErrorStatus.NotATable, new Detach().Steps());
                Assert.Contains(ZWGis_Text.Get("IDS_DataDetach_HasNoDB_Warning"), d.Output);

                Table("DZIALKI", ("NUMER", typeof(string), null));
                Record(d, point, "DZIALKI", "1");
                Record(d, line, "DZIALKI", "2");
                // point and text are picked and line is not, so line's record stays "2"; text,
                // which has no record, does not make the command fail.
                d.Input(string.Join(" ", point, text));
                Assert.Equal(ErrorStatus.OK, new Detach().Steps());
                Assert.Null(Entity(d, point).Data);
                Assert.Equal("2", Entity(d, line).Data["NUMER"]);
                Assert.Contains(ZWGis_Text.Get("IDS_DataDetach_Confirm"), d.Output);
            }
        }
    }
}
