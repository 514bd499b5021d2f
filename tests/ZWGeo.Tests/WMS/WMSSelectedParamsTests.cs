/*
 * Takes one WMS_SelectedParams through Validate, adding one requirement at a time. It fails until
 * the image is at least 1×1, the layer list holds a layer and capabilities have been read from a
 * server.
 */
using WMS;
using Xunit;

namespace ZWGeo.Tests.WMS
{
    public class WMSSelectedParamsTests
    {
        [Fact]
        public void Validate_NeedsAnImageOfOnePixel_ALayer_AndAServer()
        {
            var p = new WMS_SelectedParams();
            Assert.False(p.Validate());

            p.Image = new WMSPng(0, 5);
            Assert.False(p.Validate());
            p.Image = new WMSPng(5, 0);
            Assert.False(p.Validate());
            p.Image = new WMSPng(1, 1);
            // A 1×1 image passes the size check but still fails because there are no layers or
            // capabilities.
            Assert.False(p.Validate());

            p.Layers = new WMSLayers();
            Assert.False(p.Validate());
            p.Layers.Add(new WMSLayer("roads"));

            using (var server = new CapabilitiesServer())
            {
                // The server is disposed right after the read, so Validate relies only on the
                // stored capabilities.
                p.Capabilities = WMSCapabilitiesReader.Read(server.Url);
            }
            Assert.True(p.Validate());
            Assert.True(p.IsInitialized());
            Assert.IsType<WMS_Ver1_3_0>(p.ServiceVersion);

            p.Capabilities = WMSCapabilitiesReader.Read("");
            Assert.False(p.Validate());
        }
    }
}
