/*
 * Checks WMSCapabilitiesReader.Read against CapabilitiesServer. Each test starts a server with a
 * chosen status and document, reads from its Url and asserts on the resulting WMSCapabilities. The
 * cases are a 1.3.0 document, a 1.1.1 document that uses SRS, and a server that answers 500.
 */
using WMS;
using Xunit;

namespace ZWGeo.Tests.WMS
{
    public class WMSCapabilitiesReaderTests
    {
        [Fact]
        public void Read_TakesTitleSizesLayersFormatsAndTheKnownCrs()
        {
            using (var server = new CapabilitiesServer())
            {
                WMSCapabilities c = WMSCapabilitiesReader.Read(server.Url);

                // Read is expected to add the GetCapabilities query to the given Url itself.
                Assert.Equal("?service=WMS&request=GetCapabilities", server.LastQuery);
                Assert.Equal(server.Url, c.Server.ToString());
                Assert.IsType<WMS_Ver1_3_0>(c.Version);
                Assert.Equal("Ortofotomapa", c.Title);
                Assert.Equal("4096", c.Width.Value());
                Assert.Equal("2048", c.Height.Value());
                // Only image formats are kept, and they are named without the image/ prefix, so
                // the Document's text/html is absent.
                Assert.Equal(new[] { "png", "jpeg" }, c.ImagesFormats.Names);
                // EPSG:3857 from the Document is left out, and the kept codes stay in document
                // order.
                Assert.Equal(new[] { "EPSG:2180", "EPSG:4326", "CRS:84" }, c.CRS.Names);
                Assert.Equal("CRS", c.CRS[0].Label());
                // The layer without a Name is dropped, which leaves two. Layers are looked up by
                // Title, and ToString joins their Names in document order.
                Assert.Equal(2, c.Layers.Count);
                Assert.Equal("roads", c.Layers["Drogi"].Name);
                Assert.Equal("default,night", c.Layers["Drogi"].Styles.Value());
                Assert.Equal(0, c.Layers["Rzeki"].Styles.Count);
                Assert.Equal("LAYERS=roads,rivers", c.Layers.ToString());
            }
        }

        [Fact]
        public void Read_Version111_TakesVersionAndSrs()
        {
            const string doc = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<!DOCTYPE WMT_MS_Capabilities SYSTEM ""http://schemas.opengis.net/wms/1.1.1/WMS_MS_Capabilities.dtd"">
<WMT_MS_Capabilities version=""1.1.1"">
  <Capability>
    <Layer><Title>Root</Title><SRS>EPSG:2180</SRS><SRS>EPSG:4326</SRS>
      <Layer><Name>roads</Name><Title>Drogi</Title></Layer>
    </Layer>
  </Capability>
</WMT_MS_Capabilities>";
            using (var server = new CapabilitiesServer(200, doc))
            {
                WMSCapabilities c = WMSCapabilitiesReader.Read(server.Url);

                Assert.IsType<WMS_Ver1_1_1>(c.Version);
                Assert.Equal(new[] { "EPSG:2180", "EPSG:4326" }, c.CRS.Names);
                // The label follows the version: 1.1.1 gives SRS where 1.3.0 gives CRS.
                Assert.Equal("SRS", c.CRS[0].Label());
                Assert.Equal("LAYERS=roads", c.Layers.ToString());
            }
        }

        [Fact]
        public void Read_FromAFailingServer_GivesEmptyCapabilities()
        {
            using (var server = new CapabilitiesServer(500))
            {
                WMSCapabilities c = WMSCapabilitiesReader.Read(server.Url);

                Assert.Equal(server.Url, c.Server.ToString());
                // A 500 reply must not throw; Server is still set, and every other value stays
                // null or empty.
                Assert.Null(c.Version);
                Assert.Null(c.Title);
                Assert.Equal(0, c.Layers.Count);
                Assert.Equal(0, c.CRS.Count);
            }
        }
    }
}
