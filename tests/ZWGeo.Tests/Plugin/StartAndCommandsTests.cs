/*
 * Checks how the plugin starts and how its smaller commands behave in a drawing loaded with the
 * plugin. Without an active licence, start-up shows only the licence message. The info, version,
 * debug-toggle, reverse-description and reverse-polyline commands print or change what the tests
 * expect.
 */
using System;
using Xunit;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGeo.Tests.Plugin
{
    public class StartAndCommandsTests
    {
        [Fact]
        public void Initialize_AsTheHostCallsIt_ShowsTheLicenceMessageAndSetsNothingUp_ThenTerminates()
        {
            // The panel is taken before loading; Assert.Same below shows that start-up without a
            // licence does not replace it.
            var panel = ZWGeo_Panel.panel();
            using (var d = new Drawing(withPlugin: true))
            {
                Assert.Contains("ZWGeo License is not active", d.Output);
                // Exactly one message box is shown at start-up.
                Assert.Equal(1, d.MessageBoxes);
                Assert.Same(panel, ZWGeo_Panel.panel());

                // Terminating after a start-up that set nothing up must print no error.
                d.Session.Terminate();
                Assert.DoesNotContain("Error", d.Output);
            }
        }

        [Fact]
        public void LicenseInfo_PrintsFalseAndTheLicenceClass()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                Assert.Contains("False" + Environment.NewLine + "ZWGeo.ZWGeo_License", d.Run("ZWGEO:LicenseInfo").Replace("\r", ""));
            }
        }

        [Fact]
        public void Vernum_PrintsThePluginAndLibraryVersions()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                string output = d.Run("NortaVel:Vernum");

                Assert.Contains("NortaVel vernum = 26.Official   Build: 26.0.0", output);
                Assert.Contains("ZWLibrary:   build: 26.0.0   location: " + typeof(ZWGeo_Module).Assembly.Location, output);
            }
        }

        [Fact]
        public void ShpDebugPrint_Toggles_AndGmlPrint_SaysNotImplemented()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                // Running the command twice brings the static flag back, leaving it as other tests
                // found it.
                bool before = ZWGIS.ShpDrawer.DebugPrintIsDisabled;
                d.Run("SHP_DebugPrint");
                Assert.Equal(!before, ZWGIS.ShpDrawer.DebugPrintIsDisabled);
                d.Run("SHP_DebugPrint");
                Assert.Equal(before, ZWGIS.ShpDrawer.DebugPrintIsDisabled);

                Assert.Contains("ToBeImplemented", d.Run("GML_Print"));
            }
        }

        [Fact]
        public void ReverseDescription_TurnsTextsMTextsAndBlocksByPi_OneSelectionAfterAnother()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                // The text is given a rotation of 10 degrees, which is checked in radians below.
                string text = d.Create("TEXT", "1,1", "2", "10", "abc");
                string mtext = d.Create("MTEXT", "5,5", "2", "def");
                string line = d.Create("LINE", "0,0", "4,0");
                d.Run("BLOCK", "B", "0,0", line, "");
                string block = d.Create("INSERT", "B", "20,0", "1", "0");
                string other = d.Create("LINE", "0,0", "1,1");

                // Two selections follow one another, the texts first and then the block with a
                // line, and the empty answer ends the command. The line is outside the affected
                // types, so it stays as it was.
                d.Run("ZWGEO:ReverseDescription", text + " " + mtext, block + "," + other, "");

                // π is added to the rotation: 10° is 10·π/180, about 0.1745 rad, so the result is
                // about 3.3161.
                Assert.Equal(10 * Math.PI / 180 + Math.PI, d.Read<DBText, double>(text, t => t.Rotation), 9);
                Assert.Equal(Math.PI, d.Read<MText, double>(mtext, t => t.Rotation), 9);
                Assert.Equal(Math.PI, d.Read<BlockReference, double>(block, b => b.Rotation), 9);
                Assert.Equal(1.0, d.Read<Line, double>(other, l => l.EndPoint.X));
            }
        }

        [Fact]
        public void ReversePolyline_ReversesTheVertexOrderOfPolylinesOnly()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                string pline = d.Create("PLINE", "0,0", "3,0", "3,4", "");
                string line = d.Create("LINE", "0,0", "1,1");

                d.Run("ZWGEO:ReversePolyline", pline + " " + line, "");

                // The three vertices now run in reverse: 0,0 / 3,0 / 3,4 becomes 3,4 / 3,0 / 0,0.
                Assert.Equal("3,4 3,0 0,0", d.Read<Polyline, string>(pline, p => p.GetPoint3dAt(0).X + "," + p.GetPoint3dAt(0).Y
                    + " " + p.GetPoint3dAt(1).X + "," + p.GetPoint3dAt(1).Y + " " + p.GetPoint3dAt(2).X + "," + p.GetPoint3dAt(2).Y));
                // The line keeps its start point, because only polylines are reversed.
                Assert.Equal(0.0, d.Read<Line, double>(line, l => l.StartPoint.X));
            }
        }
    }
}
