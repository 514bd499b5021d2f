/*
 * Tests the QUATEZO properties grid on the ZWGeo panel. Panel opens the panel, starts QUATEZO,
 * empties the grid and resets the number format. It also finds controls in the open forms, edits
 * cells through the grid's own edit cycle, and calls protected event handlers the way a click
 * would. The tests check one row per selected entity plus one per polyline vertex, and rows that
 * follow changes and erasures. They also check edits written back to entities, the saved number
 * format, the column menu, the DisableQUATEZO Lisp switch, and numeric sorting that keeps vertices
 * under their polyline.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QUATEZO;
using Xunit;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGeo.Tests.Plugin
{
    /// <summary>The panel as Initialize makes it after the licence check, QUATEZO joined to the drawing.</summary>
    static class Panel
    {
        /// <summary>
        /// Yields the control and then all its descendants, depth first.
        /// </summary>
        public static IEnumerable<Control> All(Control c) => new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(All));
        /// <summary>
        /// Searches every open form for the first control of type T that passes the filter. First
        /// throws when nothing matches.
        /// </summary>
        public static T Find<T>(Func<T, bool> where = null) => Application.OpenForms.Cast<Form>().SelectMany(All).OfType<T>().First(where ?? (c => true));

        public static DataGridView Start()
        {
            ZWGeo_Panel_mem.Enable();
            ZWGeo_Panel.Initialize();
            QUATEZO_Start.Run();
            var g = (DataGridView)Find<QUATEZO_Paleta>().Controls["Grid"];
            // Rows left from an earlier use are cleared, and the format is reset to 3 decimals
            // with '.', so every test starts from the same display.
            g.Rows.Clear();
            Settings(3, ".");
            return g;
        }

        public static void Settings(int precision, string separator) =>
            new QUATEZO_Current_Settings().SetValues(new QUATEZO_Settings { DecimalPrecision = precision, DecimalSeparator = separator, ColumnSeparator = ";" });

        /// <summary>Raises a grid event the way a user's click does.</summary>
        public static void Raise(Control c, string on, EventArgs e) =>
            c.GetType().GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });

        public static void Edit(DataGridView g, string id, string column, string text) => Edit(g.GetRow(id).Cells[column], text);

        public static void Edit(DataGridViewCell cell, string text)
        {
            cell.DataGridView.CurrentCell = cell;
            // Making the cell current and calling BeginEdit lets EndEdit commit the text through
            // the grid's normal cell-edit path.
            cell.DataGridView.BeginEdit(true);
            cell.DataGridView.EditingControl.Text = text;
            cell.DataGridView.EndEdit();
        }

        public static string[] Ids(DataGridView g) => g.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["ID"].Value).ToArray();
        /// <summary>
        /// FormattedValue is the displayed text, so precision and decimal separator apply to what
        /// is compared.
        /// </summary>
        public static string[] Show(DataGridView g, string id, params string[] columns) => columns.Select(c => (string)g.GetRow(id).Cells[c].FormattedValue).ToArray();
    }

    public class QuatezoTests
    {
        [Fact]
        public void SelectedEntities_GetRows_ModifiedOnesUpdate_ErasedOnesLeave_GroupsShowTheirName()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                DataGridView g = Panel.Start();
                string line = d.Create("LINE", "0,0", "4,0");
                // Block B gets two attribute definitions, and the insert answers them with 7 and
                // an empty value.
                d.Run("BLOCK", "B", "0,0", line, "ATTDEF NR 1,1 0.5 x", "ATTDEF area 1,2 0.5 q", "");
                string blk = d.Create("INSERT", "B", "10,20", "1", "0", "7", "");
                string pl = d.Create("PLINE", "0,0", "10,0", "10,10", "");
                string pt = d.Create("POINT", "3,4,5");
                d.Run("SELECT", blk + " " + pl + " " + pt, "");

                // Rows follow the selection order, and each polyline row is followed by one row
                // per vertex, with IDs handle_0 to handle_2.
                Assert.Equal(new[] { blk, pl, pl + "_0", pl + "_1", pl + "_2", pt }, Panel.Ids(g));
                Assert.Equal(new[] { "[*]", "B", "10.000", "20.000", "0.000", "7", "" }, Panel.Show(g, blk, "Select", "Name", "X", "Y", "Z", "NR", "Area"));
                // The open polyline (0,0), (10,0), (10,10) shows area 50.000, the triangle ½ × 10
                // × 10, and length 10 + 10 = 20.000.
                Assert.Equal(new[] { ">", "Polilinia", "50.000", "20.000" }, Panel.Show(g, pl, "Expand", "Name", "Area", "Length"));
                Assert.Equal(new[] { "10.000", "10.000" }, Panel.Show(g, pl + "_2", "X", "Y"));
                Assert.Equal(new[] { "Punkt", "3.000", "4.000", "5.000" }, Panel.Show(g, pt, "Name", "X", "Y", "Z"));
                // Selected entities' rows are selected, but their vertex rows are not.
                Assert.True(g.GetRow(blk).Selected && g.GetRow(pl).Selected && g.GetRow(pt).Selected && !g.GetRow(pl + "_0").Selected);

                using (Transaction tr = d.Db.TransactionManager.StartTransaction())
                {
                    ((DBPoint)tr.GetObject(d.Id(pt), OpenMode.ForWrite)).Position = new Point3d(6, 7, 8);
                    var groups = (DBDictionary)tr.GetObject(((DBDictionary)tr.GetObject(d.Db.NamedObjectsDictionaryId, OpenMode.ForRead)).GetAt("ACAD_GROUP"), OpenMode.ForWrite);
                    // The group is added to the ACAD_GROUP dictionary and then inserted through
                    // the mediator, and its row shows the group's name.
                    ObjectId group = groups.SetAt("Działka", new Group { Name = "Działka" });
                    tr.Commit();
                    QUATEZO_Module.mediator.Insert(new ObjectIdCollection(new[] { group }));
                    Assert.Equal("Działka", Panel.Show(g, group.Handle.ToString(), "Name")[0]);
                }
                // The point's committed move shows up in its row.
                Assert.Equal(new[] { "6.000", "7.000", "8.000" }, Panel.Show(g, pt, "X", "Y", "Z"));

                using (Transaction tr = d.Db.TransactionManager.StartTransaction())
                {
                    var p = (Polyline)tr.GetObject(d.Id(pl), OpenMode.ForWrite);
                    // Removing index 2 before index 1 keeps the second index pointing at the
                    // intended vertex. Only vertex _0 is left, so rows _1 and _2 disappear.
                    p.RemoveVertexAt(2);
                    p.RemoveVertexAt(1);
                    tr.Commit();
                }
                Assert.Equal(new[] { blk, pl, pl + "_0", pt }, Panel.Ids(g).Take(4));

                // Rows stay after the selection is emptied. Only erasing pl removes its row and
                // vertex rows, which moves pt up behind blk.
                d.Run("SELECT", "");
                d.Run("ERASE", pl);
                Assert.Equal(new[] { blk, pt }, Panel.Ids(g).Take(2));
                Assert.DoesNotContain("Error", d.Output);
            }
        }

        [Fact]
        public void Edits_MoveBlockPointAndVertex_SetTheAttribute_ButtonsSelectAndExpand()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                DataGridView g = Panel.Start();
                string line = d.Create("LINE", "0,0", "4,0");
                d.Run("BLOCK", "B", "0,0", line, "ATTDEF NR 1,1 0.5 x", "");
                string blk = d.Create("INSERT", "B", "10,20", "1", "0", "7");
                string pl = d.Create("PLINE", "0,0", "10,0", "10,10", "");
                string pt = d.Create("POINT", "3,4,5");
                d.Run("SELECT", blk + " " + pl + " " + pt, "");

                // Editing a block's X moves its insertion point, and editing NR sets the attribute
                // text. A vertex row's Y moves only that polyline vertex.
                Panel.Edit(g, blk, "X", "12.5");
                Panel.Edit(g, blk, "NR", "8");
                Panel.Edit(g, pt, "Z", "-1");
                Panel.Edit(g, pl + "_1", "Y", "4");

                Assert.Equal(new Point3d(12.5, 20, 0), d.Read<BlockReference, Point3d>(blk, b => b.Position));
                Assert.Equal("8", d.Read<BlockReference, string>(blk, b => ((AttributeReference)b.AttributeCollection.Cast<ObjectId>().First().GetObject(OpenMode.ForRead)).TextString));
                Assert.Equal(new Point3d(3, 4, -1), d.Read<DBPoint, Point3d>(pt, p => p.Position));
                Assert.Equal(new Point2d(10, 4), d.Read<Polyline, Point2d>(pl, p => p.GetPoint2dAt(1)));
                Assert.Equal(new[] { "12.500", "8" }, Panel.Show(g, blk, "X", "NR"));

                // A click on the Expand cell hides the polyline's vertex rows, and a second click
                // shows them again.
                var expand = new DataGridViewCellEventArgs(g.Columns["Expand"].Index, g.GetRow(pl).Index);
                Panel.Raise(g, "OnCellClick", expand);
                Assert.False(g.GetRow(pl + "_0").Visible || g.GetRow(pl + "_2").Visible);
                Panel.Raise(g, "OnCellClick", expand);
                Assert.True(g.GetRow(pl + "_0").Visible && g.GetRow(pl + "_2").Visible);

                // A click on the Select cell makes the point the editor's implied selection and
                // selects only its grid row.
                Panel.Raise(g, "OnCellClick", new DataGridViewCellEventArgs(g.Columns["Select"].Index, g.GetRow(pt).Index));
                Assert.Equal(new[] { d.Id(pt) }, d.Session.Document.Editor.SelectImplied().Value.GetObjectIds());
                Assert.Equal(new[] { g.GetRow(pt) }, g.SelectedRows.Cast<DataGridViewRow>());
                Assert.DoesNotContain("Error", d.Output);
            }
        }

        [Fact]
        public void SettingsPage_SavesTheFormatThatShowsAndParsesValues_MenuHidesAndShowsColumns()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                DataGridView g = Panel.Start();
                string pt = d.Create("POINT", "1234.5,4,5");
                d.Run("SELECT", pt, "");
                var page = Panel.Find<QUATEZO_Properties_Grid>();
                var view = (QUATEZO_Settings_View)page.SelectedObject;
                // The format is saved to QUATEZO.cfg, which outlives the test, so finally puts
                // back 3 decimals with '.' for later tests.
                try
                {
                    view.DecSeparator = ",";
                    view.DecPlaces = 2;
                    // Raising the property-changed handler saves the edited view and reformats the
                    // grid.
                    Panel.Raise(page, "OnPropertyValueChanged", new PropertyValueChangedEventArgs(null, null));

                    string cfg = File.ReadAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ZWGeo", "QUATEZO.cfg"));
                    Assert.Contains("DecimalPrecision=2", cfg);
                    Assert.Contains("DecimalSeparator=,", cfg);
                    // 1234.5 shows as "1234,50" with two places and a comma, with no group
                    // separator.
                    Assert.Equal(new[] { "1234,50", "4,00" }, Panel.Show(g, pt, "X", "Y"));
                    Assert.Equal("1 234,5", QUATEZO_CoordinatesFormat.Format("1 234,5"));
                    // Typed values are parsed with the same comma, so "7,5" moves X to 7.5.
                    QUATEZO_Module.mediator.Modify(pt, "X", "7,5");
                    QUATEZO_Module.mediator.Modify(pt, "Y", "12,25");
                    Assert.Equal(new Point3d(7.5, 12.25, 5), d.Read<DBPoint, Point3d>(pt, p => p.Position));
                    Assert.Equal("7,50", Panel.Show(g, pt, "X")[0]);
                }
                finally { Panel.Settings(3, "."); }

                ContextMenuStrip menu = g.ContextMenuStrip;
                var show = (ToolStripMenuItem)menu.Items["IDS_ColumnShow"];
                // A right mouse-down on a Z cell picks the column that the menu's Hide item acts
                // on.
                Panel.Raise(g, "OnCellMouseDown", new DataGridViewCellMouseEventArgs(g.Columns["Z"].Index, 0, 0, 0, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0)));
                menu.Items["IDS_ColumnHide"].PerformClick();
                Assert.False(g.Columns["Z"].Visible);
                // A hidden column is listed under the Show item, and showing it again removes it
                // from that list.
                Assert.Equal("Z", show.DropDownItems.Cast<ToolStripItem>().Single().Text);
                show.DropDownItems[0].PerformClick();
                Assert.True(g.Columns["Z"].Visible);
                Assert.Empty(show.DropDownItems);
            }
        }

        [Fact]
        public void DisableQUATEZO_AsT_LeavesSelectionsOutOfTheGrid()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                DataGridView g = Panel.Start();
                string pt = d.Create("POINT", "1,1");
                // With DisableQUATEZO set to T the selection adds no rows. Setting it to nil lets
                // the same selection through.
                d.Session.Document.SetLispSymbol("DisableQUATEZO", new[] { new TypedValue((int)LispDataType.T_atom, true) });
                d.Run("SELECT", pt, "");
                Assert.Empty(Panel.Ids(g));

                d.Session.Document.SetLispSymbol("DisableQUATEZO", new[] { new TypedValue((int)LispDataType.Nil, false) });
                d.Run("SELECT", pt, "");
                Assert.Equal(new[] { pt }, Panel.Ids(g));
            }
        }

        [Fact]
        public void VertexIds_NumericSort_ThenVerticesGoBackUnderTheirPolyline()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                DataGridView g = Panel.Start();
                string pl = d.Create("PLINE", "100,0", "9,0", "10,0", "");
                string[] pts = { d.Create("POINT", "100,0"), d.Create("POINT", "9,0"), d.Create("POINT", "10,0") };
                d.Run("SELECT", pts[0] + " " + pl + " " + pts[1] + " " + pts[2], "");

                // Rows run pts[0], pl, pl_0, pl_1, pl_2, so row 4 is vertex 2 of pl.
                Assert.Equal((pl, 2), (g.GetHandle(4), g.GetPointIndex(4)));

                // X sorts as numbers: 9, 10, 100, where text order would put "10.000" and
                // "100.000" before "9.000". The polyline follows the points, with its vertices in
                // their own index order rather than by X.
                g.Sort(g.Columns["X"], System.ComponentModel.ListSortDirection.Ascending);
                Assert.Equal(new[] { pts[1], pts[2], pts[0], pl, pl + "_0", pl + "_1", pl + "_2" }, Panel.Ids(g));
                Assert.DoesNotContain("Error", d.Output);
            }
        }
    }
}
