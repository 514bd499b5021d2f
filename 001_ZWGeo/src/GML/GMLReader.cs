using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace GML
{
    /// <summary>
    /// Reads the features of a GML feature collection, a file or a WFS GetFeature answer (GML 2, 3
    /// and 3.2): each member's geometries and its simple properties. Names are matched without their
    /// namespace, so any application schema reads the same way.
    /// </summary>
    public class GMLReader
    {
        private static readonly XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";

        /// <summary>
        /// When false, the features' properties are not read.
        /// </summary>
        public bool WithData { get; set; } = true;

        /// <summary>
        /// The features of the last file read, in file order.
        /// </summary>
        public List<GMLFeature> Features { get; private set; } = new List<GMLFeature>();

        /// <summary>
        /// A server's exception report is thrown with its text.
        /// </summary>
        public void Read(string path)
        {
            XElement root = XDocument.Load(path).Root;
            if (root.Name.LocalName.EndsWith("ExceptionReport"))
                throw new Exception(root.Value.Trim());

            Features = new List<GMLFeature>();
            members(root);
        }

        private void members(XElement collection)
        {
            foreach (XElement m in collection.Elements())
            {
                string n = m.Name.LocalName;
                if (n != "featureMember" && n != "featureMembers" && n != "member")
                    continue;
                foreach (XElement f in m.Elements())
                {
                    if (f.Name.LocalName == "FeatureCollection")
                        members(f);
                    else
                        Features.Add(feature(f));
                }
            }
        }

        /// <summary>
        /// A property holding a GML element is a geometry; one without child elements is data. The
        /// feature's own GML properties (boundedBy, name, description) are left out.
        /// </summary>
        private GMLFeature feature(XElement f)
        {
            XAttribute id = f.Attributes().FirstOrDefault(a => a.Name.LocalName == "id" || a.Name.LocalName == "fid");
            GMLFeature result = new GMLFeature(XmlConvert.DecodeName(f.Name.LocalName), id?.Value);
            foreach (XElement p in f.Elements())
            {
                if (isGml(p))
                    continue;
                XElement g = p.Elements().FirstOrDefault();
                if (g != null && isGml(g))
                    geometry(g, result.Geometries);
                else if (g == null && WithData)
                    result.Properties[XmlConvert.DecodeName(p.Name.LocalName)] = (string)p.Attribute(xsi + "nil") == "true" ? (object)DBNull.Value : p.Value;
            }
            return result;
        }

        private static bool isGml(XElement e)
        {
            return e.Name.NamespaceName.StartsWith("http://www.opengis.net/gml");
        }

        /// <summary>
        /// Multi and composite geometries add each of their members.
        /// </summary>
        private static void geometry(XElement g, List<GMLGeometry> into)
        {
            string name = g.Name.LocalName;
            List<List<double[]>> parts = null;
            if (name == "Point")
                parts = new List<List<double[]>> { positions(g) };
            else if (name == "Polygon" || name == "PolygonPatch")
                parts = rings(g);
            else if (name == "Surface")
            {
                foreach (XElement patch in g.Elements().Elements())
                    geometry(patch, into);
                return;
            }
            else if (name.StartsWith("Multi") || name.StartsWith("Composite"))
            {
                foreach (XElement member in g.Elements().Where(e => e.Name.LocalName != "boundedBy"))
                    foreach (XElement m in member.Elements())
                        geometry(m, into);
                return;
            }
            else
            {
                List<double[]> line = linear(g);
                parts = line == null ? null : new List<List<double[]>> { line };
            }

            if (parts != null && parts.Any(p => p == null || p.Count == 0 || p.Any(c => c.Length < 2)))
                parts = null;
            into.Add(new GMLGeometry(name, parts, name == "Polygon" || name == "PolygonPatch" || name == "LinearRing" || name == "Ring"));
        }

        /// <summary>
        /// The exterior ring first, then the interior ones.
        /// </summary>
        private static List<List<double[]>> rings(XElement polygon)
        {
            return polygon.Elements()
                .Where(b => b.Name.LocalName == "exterior" || b.Name.LocalName == "outerBoundaryIs")
                .Concat(polygon.Elements().Where(b => b.Name.LocalName == "interior" || b.Name.LocalName == "innerBoundaryIs"))
                .Select(b => b.Elements().Select(linear).FirstOrDefault())
                .ToList();
        }

        /// <summary>
        /// The positions of a line or ring; null for a curve with other than straight segments.
        /// </summary>
        private static List<double[]> linear(XElement e)
        {
            switch (e.Name.LocalName)
            {
                case "LineString":
                case "LinearRing":
                case "LineStringSegment":
                    return positions(e);
                case "Curve":
                case "Ring":
                    List<double[]> result = new List<double[]>();
                    foreach (XElement s in e.Elements().Elements())
                    {
                        List<double[]> part = linear(s);
                        if (part == null)
                            return null;
                        // A segment starts where the one before it ends.
                        result.AddRange(result.Count > 0 && part.Count > 0 && part[0].SequenceEqual(result.Last()) ? part.Skip(1) : part);
                    }
                    return result;
            }
            return null;
        }

        /// <summary>
        /// The positions given under e as pos, posList, coordinates or coord.
        /// </summary>
        private static List<double[]> positions(XElement e)
        {
            List<double[]> result = new List<double[]>();
            foreach (XElement c in e.Elements())
            {
                switch (c.Name.LocalName)
                {
                    case "pos":
                        result.Add(numbers(c.Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)));
                        break;
                    case "posList":
                        XAttribute dim = c.AncestorsAndSelf().Attributes().FirstOrDefault(a => a.Name.LocalName == "srsDimension" || a.Name.LocalName == "dimension");
                        int d = dim == null ? 2 : int.Parse(dim.Value);
                        double[] n = numbers(c.Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
                        for (int i = 0; i + d <= n.Length; i += d)
                            result.Add(n.Skip(i).Take(d).ToArray());
                        break;
                    case "coordinates":
                        string cs = (string)c.Attribute("cs") ?? ",", ts = (string)c.Attribute("ts") ?? " ", dec = (string)c.Attribute("decimal") ?? ".";
                        string[] tuples = ts.Trim().Length == 0 ? c.Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries) : c.Value.Split(new[] { ts }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string t in tuples)
                            result.Add(numbers(t.Trim().Split(new[] { cs }, StringSplitOptions.None).Select(v => v.Replace(dec, "."))));
                        break;
                    case "coord":
                        result.Add(numbers(c.Elements().Select(x => x.Value)));
                        break;
                }
            }
            return result;
        }

        private static double[] numbers(IEnumerable<string> values)
        {
            return values.Select(v => double.Parse(v, NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray();
        }
    }
}
