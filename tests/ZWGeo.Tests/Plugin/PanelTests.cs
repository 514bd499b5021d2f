/*
 * Tests the ZWGeo palette set and its GIS tab. The palette is built once with four tabs. Closing
 * it disables its modules, the ZWGIS and WMS commands then stop at their check, and running only
 * the panel command's evaluate step reopens it. The GIS tab shows rows only for selected entities
 * with attached data. An edit made there stops at the update command's check until that command's
 * own steps run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QUATEZO;
using Xunit;
using ZWGIS;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Windows;

namespace ZWGeo.Tests.Plugin
{
    public class PanelTests
    {
        /// <summary>
        /// Runs the named non-public parameterless steps in order, leaving out the check a
        /// command's normal entry makes. A public step would not be found, and the call would
        /// throw.
        /// </summary>
        static void AfterTheCheck(object cmd, params string[] steps)
        {
            foreach (string step in steps)
                cmd.GetType().GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cmd, null);
        }

        [Fact]
        public void Panel_IsMadeOnce_ClosingDisablesIt_CommandsKeepTheCheck_AndClearItAfterIt()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                ZWGeo_Panel_mem.Enable();
                ZWGeo_Panel.Initialize();
                PaletteSet panel = ZWGeo_Panel.panel();
                Assert.Equal(new[] { "QUATEZO", "GIS", "GML", "WMS" }, Enumerable.Range(0, panel.Count).Select(i => panel[i].Name));
                Form form = Panel.Find<QUATEZO_Paleta>().FindForm();
                Assert.IsType<ZWMS.WMS_tab>(Panel.Find<TabPage>(p => p.Text == "WMS").Controls[0]);

                // Hiding the palette set marks all three modules disabled, so the later Initialize
                // leaves the form hidden.
                panel.Visible = false;
                Assert.True(ZWGeo_Panel_mem.IsDisabled && ZWMS.WMS_Panel_mem.IsDisabled && QUATEZO_Module_mem.IsDisabled);
                ZWGeo_Panel.Initialize();
                Assert.False(form.Visible);

                // The two commands add two message boxes between them and leave the panel hidden
                // and disabled.
                int boxes = d.MessageBoxes;
                d.Run("ZWGIS");
                d.Run("WMS");
                Assert.Equal(boxes + 2, d.MessageBoxes);
                Assert.False(form.Visible);
                Assert.True(ZWGeo_Panel_mem.IsDisabled);

                // Running only evaluate clears the disabled flag and shows the form again. It
                // reuses the same palette set without adding tabs.
                AfterTheCheck(Activator.CreateInstance(typeof(ZWGeoPanel_cmd), true), "evaluate");
                Assert.False(ZWGeo_Panel_mem.IsDisabled);
                Assert.True(form.Visible);
                Assert.Same(panel, ZWGeo_Panel.panel());
                Assert.Equal(4, panel.Count);
            }
        }

        static object Pow(Drawing d, string handle)
        {
            using (Transaction tr = d.Db.TransactionManager.StartTransaction())
                return ShpEntityFactory.Create(d.Id(handle), tr).Data["POW"];
        }

        [Fact]
        public void GisTab_ShowsThePickedRecords_AnEditGoesThroughShpEntityUpdate_cmd()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                Panel.Start();
                string pt = d.Create("POINT", "1,1");
                string bare = d.Create("POINT", "2,2");
                string text = d.Create("TEXT", "0,0", "1", "0", "a");
                using (Transaction tr = d.Db.TransactionManager.StartTransaction())
                {
                    new ShpDataAppender(d.Id(pt), tr).Save("Działki", new Dictionary<string, object> { { "NR", "12/3" }, { "POW", 250.5 } });
                    tr.Commit();
                }
                // Of the three selected entities only the point with data gets a row, and its
                // fields become the columns.
                d.Run("SELECT", pt + " " + bare + " " + text, "");

                var gis = (DataGridView)Panel.Find<TabPage>(p => p.Text == "GIS").Controls[0];
                Assert.Equal(new[] { "NR", "POW" }, gis.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
                Assert.Equal(new object[] { "12/3", 250.5 }, gis.Rows.Cast<DataGridViewRow>().Single().Cells.Cast<DataGridViewCell>().Select(c => c.Value));

                // An edit from the grid shows one message box and leaves POW at 250.5, so the
                // change does not pass the update command's check.
                int boxes = d.MessageBoxes;
                Panel.Edit(gis.Rows[0].Cells["POW"], "300");
                Assert.Equal(boxes + 1, d.MessageBoxes);
                Assert.Equal(250.5, Pow(d, pt));

                // The command's own steps store "300" as the double 300.0, since Assert.Equal
                // compares the boxed values by type as well.
                AfterTheCheck(new ShpEntityUpdate_cmd(new ObjectIdCollection(new[] { d.Id(pt) }), "POW", "300"), "evaluate", "finalize");
                Assert.Equal(300.0, Pow(d, pt));

                string line = d.Create("LINE", "0,0", "5,5");                // NR a number in DROGI, a text in Działki
                using (Transaction tr = d.Db.TransactionManager.StartTransaction())
                {
                    new ShpDataAppender(d.Id(line), tr).Save("DROGI", new Dictionary<string, object> { { "NR", 5 } });
                    tr.Commit();
                }
                d.Run("SELECT", line + " " + pt, "");
                // In the shared NR column the integer 5 from DROGI shows as the string "5", next
                // to the text "12/3". An empty selection then removes all rows.
                Assert.Equal(new object[] { "5", "12/3" }, gis.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["NR"].Value));
                d.Run("SELECT", "");
                Assert.Empty(gis.Rows);
                Assert.DoesNotContain("Error", d.Output);
            }
        }
    }
}
