/*
 * Checks the GetMap URL that WMSRequest.ToString builds for each WMS version, including the order
 * of its parameters. Both tests use the two layers from Layers, roads and rivers.
 */
using WMS;
using Xunit;

namespace ZWGeo.Tests.WMS
{
    public class WMSRequestTests
    {
        static WMSLayers Layers()
        {
            var layers = new WMSLayers(new WMSLayer("roads"));
            layers.Add(new WMSLayer("rivers"));
            return layers;
        }

        [Fact]
        public void Version111_WritesSrsAndTheBoxInItsOwnOrder()
        {
            var v = new WMS_Ver1_1_1();
            var styles = new WMSStyles();
            styles.Add("default");
            styles.Add("blue");
            var request = new WMSRequest(new WMSServer("http://127.0.0.1/wms"), v, new PUWG1992(v),
                new WMSPng(800, 600), new WMSBBox(14.5, 49, 24, 55, v), Layers(), styles);

            // In 1.1.1 the parameters follow a fixed order, and the box keeps the order it was
            // built with: 14.5,49,24,55.
            Assert.Equal("http://127.0.0.1/wms?SERVICE=WMS&REQUEST=GetMap&VERSION=1.1.1&FORMAT=image/png&WIDTH=800&HEIGHT=600"
                + "&LAYERS=roads,rivers&SRS=EPSG:2180&BBOX=14.5,49,24,55&STYLES=default,blue", request.ToString());
            Assert.Equal(800, request.Width());
            Assert.Equal(600, request.Height());
        }

        [Fact]
        public void Version130_WritesCrsWithSwappedAxes_AndAddedParametersFollow()
        {
            var v = new WMS_Ver1_3_0();
            var request = new WMSRequest(new WMSServer("http://127.0.0.1/wms"), v, new WGS84(v),
                new WMSJpeg(10, 20), new WMSBBox(14.5, 49, 24, 55, v), Layers(), new WMSStyles());
            request.Add(new WMSTransparent(true));
            request.Add(new WMSParam_Txt("DPI", "96"));

            // For 1.3.0 with EPSG:4326 the axes are swapped, so the box 14.5,49,24,55 is written
            // as 49,14.5,55,24. An empty WMSStyles still writes STYLES=, and parameters given to
            // Add follow in the order added.
            Assert.Equal("http://127.0.0.1/wms?SERVICE=WMS&REQUEST=GetMap&VERSION=1.3.0&FORMAT=image/jpeg&WIDTH=10&HEIGHT=20"
                + "&LAYERS=roads,rivers&CRS=EPSG:4326&BBOX=49,14.5,55,24&STYLES=&TRANSPARENT=TRUE&DPI=96", request.ToString());
            Assert.Equal("127.0.0.1", request.URI().Host);
        }
    }
}
