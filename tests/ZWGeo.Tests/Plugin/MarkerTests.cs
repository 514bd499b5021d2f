/*
 * Tests the segment markers: an MText marker centred on a segment and turned along it, and a
 * dimension marker drawn in a named dimension style. It also tests the providers that give label
 * text and decide whether a label fits its segment, and the settings dialog that edits
 * MarkerOptions. Each marker draws inside an open transaction passed through its tr field, and the
 * drawing tests use the same diagonal.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZWGeo.Commands.PolylineMarker;
using ZWGeo.Markers;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWGeo.Tests.Plugin
{
    public class MarkerTests
    {
        /// <summary>
        /// The diagonal from (0,0) to (10,10) has its midpoint at (5,5) and its angle at atan2(10,
        /// 10) = π/4.
        /// </summary>
        static readonly Point3d Start = new Point3d(0, 0, 0), End = new Point3d(10, 10, 0);

        [Fact]
        public void MTextMarker_CentresTheValueOnTheSegment_AlongIt_OrTurnedByPi()
        {
            using (var d = new Drawing())
            using (Transaction tr = d.Db.TransactionManager.StartTransaction())
            {
                var options = new MarkerOptions { Value = new FixedValueProvider("12.5"), TextStyle = "Opisy", TextSize = 2, Rotate = false };
                var marker = new ZWGEO_Marker_MText(options) { tr = tr };
                // With Rotate false the text lies along the segment at π/4, centred at the
                // midpoint through the MiddleCenter attachment.
                marker.Draw(Start, End);
                var m = (MText)marker.Drawn;

                Assert.Equal(new Point3d(5, 5, 0), m.Location);
                Assert.Equal("12.5", m.Contents);
                Assert.Equal(2, m.TextHeight);
                Assert.Equal(Math.PI / 4, m.Rotation, 9);
                Assert.Equal(AttachmentPoint.MiddleCenter, m.Attachment);
                var table = (TextStyleTable)tr.GetObject(d.Db.TextStyleTableId, OpenMode.ForRead);
                Assert.Equal(table["Opisy"], m.TextStyleId);

                ((TextStyleTableRecord)tr.GetObject(table["Opisy"], OpenMode.ForWrite)).TextSize = 3;
                // A size of 0 takes the style's own TextSize, here set to 3. Rotate turns the text
                // by π, from π/4 to 5π/4.
                options.TextSize = 0;
                options.Rotate = true;
                marker.Draw(Start, End);
                Assert.Equal(3, ((MText)marker.Drawn).TextHeight);
                Assert.Equal(Math.PI / 4 + Math.PI, ((MText)marker.Drawn).Rotation, 9);
            }
        }

        [Fact]
        public void DimensionMarker_WritesPrefixLengthSuffix_InAStyleMadeOnce()
        {
            using (var d = new Drawing())
            using (Transaction tr = d.Db.TransactionManager.StartTransaction())
            {
                var marker = new ZWGEO_Marker_Dimension("ZWGeo_Dim", new ZWGeo_Current_Settings().GetSettings()) { tr = tr };
                marker.Draw(Start, End);
                var dim = (AlignedDimension)marker.Drawn;
                // The second Draw replaces marker.Drawn, so dim keeps the first dimension for the
                // checks below.
                marker.Draw(End, Start);

                // "<>" marks where the measured length appears, here after the settings' "- " and
                // before a trailing space. The dimension line passes through the midpoint.
                Assert.Equal("- <> ", dim.DimensionText);
                Assert.Equal(new Point3d(5, 5, 0), dim.DimLinePoint);
                var styles = (DimStyleTable)tr.GetObject(d.Db.DimStyleTableId, OpenMode.ForRead);
                Assert.Equal(styles["ZWGeo_Dim"], dim.DimensionStyle);
                // Both draws point at the same style record, so the style is not made again on the
                // second draw.
                Assert.Equal(dim.DimensionStyle, ((AlignedDimension)marker.Drawn).DimensionStyle);
                Assert.Equal(0.75, ((DimStyleTableRecord)tr.GetObject(dim.DimensionStyle, OpenMode.ForRead)).Dimtxt);
            }
        }

        [Fact]
        public void Providers_GiveTheLayerOrAFixedText_AndALabelLongerThanItsSegmentDoesNotFit()
        {
            using (var d = new Drawing())
            using (Transaction tr = d.Db.TransactionManager.StartTransaction())
            {
                var layer = new SelecteditemLayer();
                // The layer provider gives null until it has an entity, and then gives that
                // entity's layer name.
                Assert.Null(layer.Get);
                layer.Entity = new Line(Start, End) { Layer = "0" };
                Assert.Equal("0", layer.Get);

                var marker = new ZWGEO_Marker_MText(new MarkerOptions { Value = new FixedValueProvider("1234567890"), TextStyle = "Standard", TextSize = 1 }) { tr = tr };
                marker.Draw(Start, new Point3d(3, 0, 0));
                var shortSegment = new MarkerDrawnEventArgs(marker.Drawn, Start, new Point3d(3, 0, 0));
                var longSegment = new MarkerDrawnEventArgs(marker.Drawn, Start, new Point3d(100, 0, 0));

                // Ten characters at size 1 do not fit on a 3-unit segment but do fit on a 100-unit
                // one.
                Assert.False(new DescriptionLengthDistProvider().Fits(shortSegment));
                Assert.True(new DescriptionLengthDistProvider().Fits(longSegment));
                // A drawn object that is not text passes, even on a zero-length segment.
                Assert.True(new DescriptionLengthDistProvider().Fits(new MarkerDrawnEventArgs(new Line(Start, End), Start, Start)));
                Assert.True(new FixedMinDist(5).Fits(shortSegment));
            }
        }

        [Fact]
        public void SettingsDialog_ShowsTheOptions_AndOkWritesTheEditsBack()
        {
            using (new Drawing())
            {
                var options = new MarkerOptions { Value = new SelecteditemLayer(), TextStyle = "Standard", TextSize = 1.5, Rotate = true, Interval = 3 };
                using (var dlg = new MarkerSettings_dlg(options, new ZWGeo_Txt()))
                {
                    dlg.Show();
                    // Controls.Find searches nested controls, and Single fails if a name is
                    // missing or repeated.
                    T Get<T>(string name) where T : Control => (T)dlg.Controls.Find(name, true).Single();

                    // A SelecteditemLayer value shows as "Warstwa" in the content list.
                    Assert.Equal("Warstwa", Get<ComboBox>("content_list").SelectedItem);
                    Assert.Equal("Standard", Get<ComboBox>("textStyle_list").SelectedItem);
                    // 1.5 is shown with a comma, while the later edit "2.25" with a dot is read
                    // back as 2.25.
                    Assert.Equal("1,5", Get<ComboBox>("size_list").Text);
                    Assert.True(Get<CheckBox>("rotate_check").Checked);
                    Assert.Equal("3", Get<TextBox>("markEveryLimitedSegment_edit").Text);

                    Get<Button>("IDOK").PerformClick();
                    Assert.IsType<SelecteditemLayer>(options.Value);
                    Assert.Equal(1.5, options.TextSize);

                    // With no list item selected, the typed text becomes a fixed value, so
                    // options.Value.Get gives "Opis".
                    Get<ComboBox>("content_list").SelectedIndex = -1;
                    Get<ComboBox>("content_list").Text = "Opis";
                    Get<ComboBox>("size_list").Text = "2.25";
                    Get<CheckBox>("rotate_check").Checked = false;
                    // A non-numeric interval is saved as 0, as the checks below show.
                    Get<TextBox>("markEveryLimitedSegment_edit").Text = "x";
                    Get<Button>("IDOK").PerformClick();

                    Assert.Equal("Opis", options.Value.Get);
                    Assert.Equal(2.25, options.TextSize);
                    Assert.False(options.Rotate);
                    Assert.Equal(0, options.Interval);
                    Assert.Equal("Standard", options.TextStyle);

                    // The "Jak w stylu" size saves 0, which the MText marker reads as "use the
                    // style's height".
                    Get<ComboBox>("size_list").Text = "Jak w stylu";
                    Get<Button>("IDOK").PerformClick();
                    Assert.Equal(0, options.TextSize);
                }

                // A saved style missing from the list is kept.
                options.TextStyle = "Brak";
                using (var dlg = new MarkerSettings_dlg(options, new ZWGeo_Txt()))
                {
                    dlg.Show();
                    ((Button)dlg.Controls.Find("IDOK", true).Single()).PerformClick();
                    Assert.Equal("Brak", options.TextStyle);
                }
            }
        }
    }
}
