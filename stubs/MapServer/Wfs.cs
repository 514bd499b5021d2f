// Stands in for a public WFS server (the /wfs service of the map-server stand-in), WFS 2.0.0: GetCapabilities lists the
// feature types of Wfs.gml, the data file built into the stand-in; GetFeature answers, as GML 3.2, the features of the
// requested types whose box meets BBOX, moved into the system of SRSNAME. A bad request gets an OWS ExceptionReport.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using DotSpatial.Projections;

namespace MapServer
{
    static class Wfs
    {
        static readonly XNamespace wfs = "http://www.opengis.net/wfs/2.0", ows = "http://www.opengis.net/ows/1.1", gml = "http://www.opengis.net/gml/3.2";
        const string Title = "Dane testowe ZWGeo";
        /// <summary>The data file's system (x east first), then the other systems the server answers in.</summary>
        static readonly int[] Crss = { 2180, 2176, 2177, 2178, 2179, 4326 };

        /// <summary>The features of the data file; a feature's type is its element's name.</summary>
        static readonly XElement[] Features = XDocument.Load(typeof(Wfs).Assembly.GetManifestResourceStream("Wfs.gml")).Root
            .Elements(wfs + "member").Select(m => m.Elements().First()).ToArray();
        static readonly XNamespace zw = Features[0].Name.Namespace;
        static readonly string[] Types = Features.Select(f => f.Name.LocalName).Distinct().ToArray();

        sealed class Fault : Exception
        {
            public Fault(string code, string locator, string message) : base(message) { Code = code; Locator = locator; }
            public string Code { get; }
            public string Locator { get; }
        }

        /// <summary>
        /// This stub answers only GetCapabilities and GetFeature and never reads SERVICE or
        /// VERSION. A WFS 2.0 server also offers DescribeFeatureType and the stored-query
        /// operations, which get OperationNotSupported here.
        /// </summary>
        public static Answer Answer(NameValueCollection q)
        {
            try
            {
                string request = q["REQUEST"] ?? "";
                if (request.Equals("GetCapabilities", StringComparison.OrdinalIgnoreCase))
                    return MapServer.Answer.Xml(Capabilities());
                if (request.Equals("GetFeature", StringComparison.OrdinalIgnoreCase))
                    return MapServer.Answer.Xml(GetFeature(q), "application/gml+xml; version=3.2");
                throw new Fault("OperationNotSupported", "request", "Unknown REQUEST: " + request);
            }
            catch (Fault f)
            {
                return MapServer.Answer.Xml(new XDocument(new XElement(ows + "ExceptionReport", new XAttribute("version", "2.0.0"),
                    new XElement(ows + "Exception", new XAttribute("exceptionCode", f.Code), new XAttribute("locator", f.Locator),
                        new XElement(ows + "ExceptionText", f.Message)))));
            }
        }

        static string Urn(int code) => "urn:ogc:def:crs:EPSG::" + code;

        static string F(double d) => d.ToString("0.#########", CultureInfo.InvariantCulture);

        static IEnumerable<XElement> PosLists(XElement e) => e.Descendants().Where(p => p.Name == gml + "pos" || p.Name == gml + "posList");

        /// <summary>The numbers of a pos or posList: x,y pairs.</summary>
        static double[] Numbers(XElement p) =>
            p.Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();

        /// <summary>The x,y pairs moved from the data file's system into the system of code (x east, degrees for 4326).</summary>
        static double[] Project(double[] xy, int code)
        {
            xy = (double[])xy.Clone();
            if (code != Crss[0])
                Reproject.ReprojectPoints(xy, null, ProjectionInfo.FromEpsgCode(Crss[0]), ProjectionInfo.FromEpsgCode(code), 0, xy.Length / 2);
            return xy;
        }

        /// <summary>Min x, min y, max x, max y of x,y pairs.</summary>
        static double[] Box(double[] xy)
        {
            double[] x = xy.Where((v, i) => i % 2 == 0).ToArray(), y = xy.Where((v, i) => i % 2 == 1).ToArray();
            return new[] { x.Min(), y.Min(), x.Max(), y.Max() };
        }

        static double[] Swap(double[] xy) => xy.Select((v, i) => xy[i ^ 1]).ToArray();

        static XDocument Capabilities()
        {
            // The Operation elements carry no DCP request URLs, which OWS 1.1 capabilities of a
            // real WFS 2.0 server hold, so a client that takes its request URL from the
            // capabilities finds none here.
            return new XDocument(new XElement(wfs + "WFS_Capabilities", new XAttribute("version", "2.0.0"),
                new XAttribute(XNamespace.Xmlns + "wfs", wfs), new XAttribute(XNamespace.Xmlns + "ows", ows), new XAttribute(XNamespace.Xmlns + "zw", zw),
                new XElement(ows + "ServiceIdentification", new XElement(ows + "Title", Title), new XElement(ows + "ServiceType", "WFS"), new XElement(ows + "ServiceTypeVersion", "2.0.0")),
                new XElement(ows + "OperationsMetadata", new[] { "GetCapabilities", "GetFeature" }.Select(o => new XElement(ows + "Operation", new XAttribute("name", o)))),
                new XElement(wfs + "FeatureTypeList", Types.Select(t =>
                {
                    double[] b = Box(Project(Features.Where(f => f.Name.LocalName == t).SelectMany(PosLists).SelectMany(Numbers).ToArray(), 4326));
                    return new XElement(wfs + "FeatureType", new XElement(wfs + "Name", "zw:" + t), new XElement(wfs + "Title", t),
                        new XElement(wfs + "DefaultCRS", Urn(Crss[0])), Crss.Skip(1).Select(c => new XElement(wfs + "OtherCRS", Urn(c))),
                        new XElement(ows + "WGS84BoundingBox", new XElement(ows + "LowerCorner", F(b[0]) + " " + F(b[1])), new XElement(ows + "UpperCorner", F(b[2]) + " " + F(b[3]))));
                }))));
        }

        /// <summary>
        /// EPSG:n names a system with x east first; its URN and URI name it in the EPSG axis order, which is north first
        /// in every system served.
        /// </summary>
        static (int Code, bool NorthFirst) Crs(string name, string locator)
        {
            Match m = Regex.Match(name, @"^(?:(EPSG:)|urn:ogc:def:crs:EPSG::|http://www\.opengis\.net/def/crs/EPSG/0/)(\d+)$", RegexOptions.IgnoreCase);
            if (!m.Success || !Crss.Contains(int.Parse(m.Groups[2].Value)))
                throw new Fault("InvalidParameterValue", locator, "Unknown coordinate system: " + name);
            return (int.Parse(m.Groups[2].Value), !m.Groups[1].Success);
        }

        static int Number(NameValueCollection q, string name, int otherwise)
        {
            if (q[name] == null)
                return otherwise;
            if (!int.TryParse(q[name], NumberStyles.None, CultureInfo.InvariantCulture, out int n))
                throw new Fault("InvalidParameterValue", name, name + " must be a whole number: " + q[name]);
            return n;
        }

        /// <summary>
        /// The only GetFeature parameters read are TYPENAMES, SRSNAME, BBOX, STARTINDEX and COUNT,
        /// with MAXFEATURES used when COUNT is absent. FILTER, RESOURCEID, PROPERTYNAME, SORTBY and
        /// OUTPUTFORMAT are ignored, which a real WFS 2.0 server would apply. A type name's prefix
        /// is cut off at the first colon without being checked against a namespace.
        /// </summary>
        static XDocument GetFeature(NameValueCollection q)
        {
            string[] types = (q["TYPENAMES"] ?? q["TYPENAME"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(n => n.Substring(n.IndexOf(':') + 1)).ToArray();
            if (types.Length == 0)
                throw new Fault("MissingParameterValue", "typeNames", "TYPENAMES names no feature type");
            foreach (string t in types.Where(t => !Types.Contains(t)))
                throw new Fault("InvalidParameterValue", "typeNames", "Unknown feature type: " + t);
            string srsName = q["SRSNAME"] ?? Urn(Crss[0]);
            var srs = Crs(srsName, "srsName");
            IEnumerable<XElement> found = Features.Where(f => types.Contains(f.Name.LocalName));
            if (q["BBOX"] != null)
            {
                string[] s = q["BBOX"].Split(',');
                double[] b = s.Take(4).Select(v => double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : double.NaN).ToArray();
                if (s.Length < 4 || s.Length > 5 || b.Any(double.IsNaN))
                    throw new Fault("InvalidParameterValue", "bbox", "BBOX must be four numbers and a coordinate system: " + q["BBOX"]);
                // Without its own system the box is given in that of SRSNAME.
                var crs = s.Length == 5 ? Crs(s[4], "bbox") : srs;
                if (crs.NorthFirst)
                    b = Swap(b);
                if (b[0] > b[2] || b[1] > b[3])
                    throw new Fault("InvalidParameterValue", "bbox", "BBOX minimum must lie below its maximum: " + q["BBOX"]);
                found = found.Where(f =>
                {
                    double[] e = Box(Project(PosLists(f).SelectMany(Numbers).ToArray(), crs.Code));
                    return e[0] <= b[2] && e[2] >= b[0] && e[1] <= b[3] && e[3] >= b[1];
                }).ToList();
            }
            XElement[] page = found.Skip(Number(q, "STARTINDEX", 0)).Take(Number(q, "COUNT", Number(q, "MAXFEATURES", int.MaxValue))).Select(f =>
            {
                XElement moved = new XElement(f);
                foreach (XElement p in PosLists(moved))
                {
                    double[] xy = Project(Numbers(p), srs.Code);
                    p.Value = string.Join(" ", (srs.NorthFirst ? Swap(xy) : xy).Select(F));
                }
                foreach (XElement g in moved.Elements().Elements().Where(g => g.Name.Namespace == gml))
                    g.SetAttributeValue("srsName", srsName);
                return moved;
            }).ToArray();
            return new XDocument(new XElement(wfs + "FeatureCollection",
                new XAttribute(XNamespace.Xmlns + "wfs", wfs), new XAttribute(XNamespace.Xmlns + "gml", gml), new XAttribute(XNamespace.Xmlns + "zw", zw),
                new XAttribute("numberMatched", found.Count()), new XAttribute("numberReturned", page.Length),
                new XAttribute("timeStamp", DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture)),
                page.Select(f => new XElement(wfs + "member", f))));
        }
    }
}
