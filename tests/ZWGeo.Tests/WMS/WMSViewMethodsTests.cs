/*
 * Fills WinForms controls from capabilities read once from CapabilitiesServer, using the extension
 * methods Display, GetLayers, DisplayCRS, DisplayFileFormats, DisplayWidth and DisplayHeight. Each
 * check looks at what the control shows afterwards, including the effect of empty capabilities.
 */
using System.Windows.Forms;
using WMS;
using Xunit;

namespace ZWGeo.Tests.WMS
{
    public class WMSViewMethodsTests
    {
        [Fact]
        public void Controls_AreFilledFromTheCapabilities()
        {
            WMSCapabilities c;
            using (var server = new CapabilitiesServer())
            {
                c = WMSCapabilitiesReader.Read(server.Url);
            }

            var tree = new TreeView { CheckBoxes = true };
            Assert.Empty(tree.GetLayers());
            // Display puts the Title in a root node with one checked child for each layer, and
            // GetLayers returns the Titles of the checked children.
            tree.Display(c);
            Assert.Equal("Ortofotomapa", tree.Nodes[0].Text);
            Assert.Equal(new[] { "Drogi", "Rzeki" }, tree.GetLayers());
            tree.Nodes[0].Nodes[0].Checked = false;
            Assert.Equal(new[] { "Rzeki" }, tree.GetLayers());

            var crs = new ComboBox();
            crs.DisplayCRS(c);
            // The three items match the CRS list the reader kept, and the first one is selected.
            Assert.Equal(3, crs.Items.Count);
            Assert.Equal("EPSG:2180", crs.SelectedItem);

            var formats = new ComboBox();
            formats.DisplayFileFormats(c);
            Assert.Equal("png", formats.SelectedItem);
            // Empty capabilities clear the list and leave nothing selected.
            formats.DisplayFileFormats(new WMSCapabilities());
            Assert.Empty(formats.Items);
            Assert.Equal(-1, formats.SelectedIndex);

            var width = new RichTextBox { Text = "keep" };
            // Empty capabilities leave the existing text unchanged.
            width.DisplayWidth(new WMSCapabilities());
            Assert.Equal("keep", width.Text);
            width.DisplayWidth(c);
            Assert.Equal("4096", width.Text);
            var height = new RichTextBox();
            height.DisplayHeight(c);
            Assert.Equal("2048", height.Text);
        }
    }
}
