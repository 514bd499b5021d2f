// Stands in for a public WMS server (the /wms service of the map-server stand-in): GetCapabilities in 1.1.1 and 1.3.0,
// and GetMap, which draws the requested box into an image of the requested size and format, computed from the request
// alone (background, a coordinate grid and the box's corner values). A bad request gets a ServiceException report.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace MapServer
{
    static class Wms
    {
        const int MaxSize = 4096;
        const string Title = "Mapa testowa ZWGeo";
        static readonly string[] Crss = { "EPSG:2180", "EPSG:4326" };
        static readonly Dictionary<string, ImageFormat> Formats = new Dictionary<string, ImageFormat>
        {
            { "image/png", ImageFormat.Png }, { "image/jpeg", ImageFormat.Jpeg }, { "image/gif", ImageFormat.Gif }
        };

        /// <summary>A layer: its styles (the first is the default) and its box in each CRS, x east and y north.</summary>
        sealed class Layer
        {
            public string Name, Title;
            public string[] Styles;
            public double[] Puwg, Wgs;
            public double[] Box(string crs) => crs == "EPSG:2180" ? Puwg : Wgs;
        }

        static readonly Layer[] Layers =
        {
            new Layer { Name = "tlo", Title = "Tło", Styles = new[] { "jasny", "ciemny" },
                Puwg = new[] { 140000.0, 120000, 880000, 910000 }, Wgs = new[] { 14.0, 49.0, 24.2, 54.9 } },
            new Layer { Name = "siatka", Title = "Siatka kilometrowa", Styles = new[] { "szara", "czerwona" },
                Puwg = new[] { 400000.0, 300000, 800000, 700000 }, Wgs = new[] { 17.9, 50.2, 23.6, 53.8 } },
            new Layer { Name = "narozniki", Title = "Współrzędne narożników", Styles = new[] { "domyslny" },
                Puwg = new[] { 100000.0, 100000, 500000, 500000 }, Wgs = new[] { 13.5, 49.0, 19.5, 52.5 } },
        };

        sealed class Fault : Exception
        {
            public Fault(string code, string message) : base(message) { Code = code; }
            public string Code { get; }
        }

        /// <summary>
        /// The WMS standard answers a GetCapabilities VERSION it does not know with its highest
        /// version below the one asked, or its lowest if none is below; this stub answers 1.3.0 to
        /// anything but 1.1.1, so a request for 1.2.0 gets 1.3.0, not 1.1.1.
        /// </summary>
        public static Answer Answer(NameValueCollection q)
        {
            // Without a version, or with one it does not know, the server answers in its highest.
            string version = q["VERSION"] == "1.1.1" ? "1.1.1" : "1.3.0";
            try
            {
                string request = q["REQUEST"] ?? "";
                if (request.Equals("GetCapabilities", StringComparison.OrdinalIgnoreCase))
                    return MapServer.Answer.Xml(Capabilities(version), version == "1.3.0" ? "text/xml" : "application/vnd.ogc.wms_xml");
                if (request.Equals("GetMap", StringComparison.OrdinalIgnoreCase))
                    return GetMap(q, version);
                throw new Fault("OperationNotSupported", "Unknown REQUEST: " + request);
            }
            catch (Fault f)
            {
                XNamespace ns = version == "1.3.0" ? "http://www.opengis.net/ogc" : "";
                XElement e = new XElement(ns + "ServiceException", f.Message);
                if (f.Code != null)
                    e.Add(new XAttribute("code", f.Code));
                return MapServer.Answer.Xml(new XDocument(new XElement(ns + "ServiceExceptionReport", new XAttribute("version", version), e)),
                    version == "1.3.0" ? "text/xml" : "application/vnd.ogc.se_xml");
            }
        }

        /// <summary>In 1.3.0 an EPSG system gives its axes north first, in boxes and in BBOX.</summary>
        static bool NorthFirst(string version, string crs) => version == "1.3.0" && crs.StartsWith("EPSG:");

        static XDocument Capabilities(string version)
        {
            bool v13 = version == "1.3.0";
            XNamespace ns = v13 ? "http://www.opengis.net/wms" : "";
            string crsName = v13 ? "CRS" : "SRS";
            XElement E(string name, params object[] content) => new XElement(ns + name, content);
            XElement Box(Layer l, string crs)
            {
                double[] b = l.Box(crs);
                int[] order = NorthFirst(version, crs) ? new[] { 1, 0, 3, 2 } : new[] { 0, 1, 2, 3 };
                return E("BoundingBox", new XAttribute(crsName, crs), new[] { "minx", "miny", "maxx", "maxy" }.Select((a, i) => new XAttribute(a, b[order[i]])));
            }
            // The Service element and each request carry no OnlineResource or DCPType, which the
            // WMS capabilities schemas require, so a client that takes the GetMap address from
            // this document finds none.
            return new XDocument(E(v13 ? "WMS_Capabilities" : "WMT_MS_Capabilities", new XAttribute("version", version),
                E("Service", E("Name", v13 ? "WMS" : "OGC:WMS"), E("Title", Title), E("MaxWidth", MaxSize), E("MaxHeight", MaxSize)),
                E("Capability",
                    E("Request",
                        E("GetCapabilities", E("Format", v13 ? "text/xml" : "application/vnd.ogc.wms_xml")),
                        E("GetMap", Formats.Keys.Select(f => E("Format", f)))),
                    E("Exception", E("Format", v13 ? "XML" : "application/vnd.ogc.se_xml")),
                    E("Layer", E("Title", Title), Crss.Select(c => E(crsName, c)),
                        Layers.Select(l => E("Layer", E("Name", l.Name), E("Title", l.Title), Crss.Select(c => Box(l, c)),
                            l.Styles.Select(s => E("Style", E("Name", s), E("Title", s)))))))));
        }

        static string[] List(string value) => string.IsNullOrEmpty(value) ? new string[0] : value.Split(',');

        static int Pixels(string name, string value)
        {
            if (!int.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out int n) || n < 1 || n > MaxSize)
                throw new Fault(null, name + " must be a whole number from 1 to " + MaxSize + ": " + value);
            return n;
        }

        static Answer GetMap(NameValueCollection q, string version)
        {
            Layer[] layers = List(q["LAYERS"]).Select(n => Layers.FirstOrDefault(l => l.Name == n) ?? throw new Fault("LayerNotDefined", "Unknown layer: " + n)).ToArray();
            if (layers.Length == 0)
                throw new Fault("LayerNotDefined", "LAYERS names no layer");
            string[] styles = List(q["STYLES"]);
            if (styles.Length > 0 && styles.Length != layers.Length)
                throw new Fault("StyleNotDefined", "STYLES must name one style per layer, or none");
            string[] used = layers.Select((l, i) => styles.Length == 0 || styles[i] == "" ? l.Styles[0] : styles[i]).ToArray();
            for (int i = 0; i < layers.Length; i++)
                if (!layers[i].Styles.Contains(used[i]))
                    throw new Fault("StyleNotDefined", "Layer " + layers[i].Name + " has no style " + used[i]);
            string crs = q[version == "1.3.0" ? "CRS" : "SRS"] ?? "";
            if (!Crss.Contains(crs))
                throw new Fault(version == "1.3.0" ? "InvalidCRS" : "InvalidSRS", "Unknown coordinate system: " + crs);
            double[] b = List(q["BBOX"]).Select(s => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : double.NaN).ToArray();
            if (b.Length != 4 || b.Any(double.IsNaN))
                throw new Fault(null, "BBOX must be four numbers: " + q["BBOX"]);
            if (NorthFirst(version, crs))
                b = new[] { b[1], b[0], b[3], b[2] };
            if (b[0] >= b[2] || b[1] >= b[3])
                throw new Fault(null, "BBOX minimum must lie below its maximum: " + q["BBOX"]);
            int w = Pixels("WIDTH", q["WIDTH"]), h = Pixels("HEIGHT", q["HEIGHT"]);
            string format = q["FORMAT"] ?? "";
            if (!Formats.TryGetValue(format, out ImageFormat imageFormat))
                throw new Fault("InvalidFormat", "Unknown FORMAT: " + format);

            using (Bitmap bmp = new Bitmap(w, h))
            using (Graphics g = Graphics.FromImage(bmp))
            using (Font font = new Font(FontFamily.GenericSansSerif, 10f, GraphicsUnit.Pixel))
            using (MemoryStream m = new MemoryStream())
            {
                // TRANSPARENT and BGCOLOR, optional GetMap parameters in WMS, are ignored: the
                // image is always cleared to opaque white before the layers are drawn.
                g.Clear(Color.White);
                for (int i = 0; i < layers.Length; i++)
                    Draw(g, font, layers[i].Name, used[i], b, w, h);
                bmp.Save(m, imageFormat);
                return new Answer(format, m.ToArray());
            }
        }

        static string F(double d) => d.ToString("0.######", CultureInfo.InvariantCulture);

        /// <summary>Draws one layer of the box b (min x, min y, max x, max y) into w by h pixels, north up.</summary>
        static void Draw(Graphics g, Font font, string layer, string style, double[] b, int w, int h)
        {
            float X(double x) => (float)((x - b[0]) / (b[2] - b[0]) * w);
            float Y(double y) => (float)((b[3] - y) / (b[3] - b[1]) * h);
            switch (layer)
            {
                case "tlo":
                    g.Clear(style == "ciemny" ? Color.DarkSlateGray : Color.Beige);
                    break;
                case "siatka":
                    // Lines at a round step that gives two to twenty lines across the longer side.
                    double step = Math.Pow(10, Math.Floor(Math.Log10(Math.Max(b[2] - b[0], b[3] - b[1]) / 2)));
                    using (Pen pen = new Pen(style == "czerwona" ? Color.Red : Color.Gray))
                    using (Brush brush = new SolidBrush(pen.Color))
                    {
                        for (double x = Math.Ceiling(b[0] / step) * step; x <= b[2]; x += step)
                        {
                            g.DrawLine(pen, X(x), 0, X(x), h);
                            g.DrawString(F(x), font, brush, X(x) + 2, h - 14);
                        }
                        for (double y = Math.Ceiling(b[1] / step) * step; y <= b[3]; y += step)
                        {
                            g.DrawLine(pen, 0, Y(y), w, Y(y));
                            g.DrawString(F(y), font, brush, 2, Y(y) - 12);
                        }
                    }
                    break;
                case "narozniki":
                    g.DrawRectangle(Pens.Blue, 0, 0, w - 1, h - 1);
                    string max = F(b[2]) + " " + F(b[3]);
                    g.DrawString(F(b[0]) + " " + F(b[1]), font, Brushes.Blue, 2, h - 40);
                    g.DrawString(max, font, Brushes.Blue, w - 2 - g.MeasureString(max, font).Width, 14);
                    break;
            }
        }
    }
}
