/*
 * Streams the items out as GML 3 XML through one XmlWriter, reading each item through the caller's
 * transaction. For each item, ShpEntityFactory gives its table and data, vertices gives its
 * points, and geometry writes them as a point, polygon or line string. Items without an entity or
 * without supported geometry are skipped. The caller must open tr and set Path and Items before
 * calling AllItemsAreValid or Evaluate.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWGIS
{
    namespace GML
    {
        /// <summary>
        /// Writes the items and their data to a GML file: a GML 3 feature collection with one
        /// feature per item, named after its table (or its entity type when it has no data),
        /// holding its geometry and one property per field.
        /// </summary>
        public class GML_Exporter
        {
            /// <summary>
            /// Namespace of the features, their geometry element and their properties; it is bound
            /// to the zwgis prefix on the root element.
            /// </summary>
            private const string gml = "http://www.opengis.net/gml";
            private const string ns = "urn:zwgis";

            public string Path { get; set; }
            public ObjectIdCollection Items { get; set; }
            /// <summary>
            /// Never committed or disposed here; it must stay open until Evaluate returns.
            /// </summary>
            public Transaction tr;

            /// <summary>
            /// True when every item is of a type that can carry data; reads through the open
            /// transaction.
            /// </summary>
            public bool AllItemsAreValid()
            {
                // An empty Items gives true.
                return Items.Cast<ObjectId>().All(ShpEntityFactory.ValidateType);
            }

            /// <summary>
            /// Items of other types are left out. Points and block references are written as
            /// points, closed polylines as polygons, lines and open polylines as line strings.
            /// </summary>
            public void Evaluate()
            {
                // Creates or overwrites the file at Path; disposing the writer closes every open
                // element and flushes the file.
                using (XmlWriter w = XmlWriter.Create(Path, new XmlWriterSettings() { Indent = true }))
                {
                    w.WriteStartElement("gml", "FeatureCollection", gml);
                    w.WriteAttributeString("xmlns", "zwgis", null, ns);
                    // Declared once on the root so that xsi:nil on the properties needs no
                    // declaration of its own.
                    w.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                    foreach (ObjectId id in Items)
                    {
                        ShpEntity e = ShpEntityFactory.Create(id, tr);
                        DBObject obj = tr.GetObject(id, OpenMode.ForRead);
                        List<Point3d> points = vertices(obj);
                        // A circle, for example, gives null points and writes nothing.
                        if (e == null || points == null)
                            continue;

                        w.WriteStartElement("gml", "featureMember", gml);
                        // A table name such as "my table" becomes "my_x0020_table"; an item with
                        // no table is named after its type, e.g. "Polyline".
                        w.WriteStartElement(XmlConvert.EncodeLocalName(e.Tablename ?? obj.GetType().Name), ns);
                        // The H prefix keeps the id a valid XML name even when the hex handle
                        // starts with a digit, e.g. 2A gives "H2A".
                        w.WriteAttributeString("gml", "id", gml, "H" + id.Handle);
                        w.WriteStartElement("geometry", ns);
                        // Only a polyline can be closed; a line always becomes a line string.
                        geometry(w, points, obj is Polyline && ((Polyline)obj).Closed);
                        w.WriteEndElement();
                        if (e.Data != null)
                        {
                            foreach (KeyValuePair<string, object> kv in e.Data)
                            {
                                w.WriteStartElement(XmlConvert.EncodeLocalName(kv.Key), ns);
                                // A DBNull value becomes an empty element with xsi:nil, so it
                                // stays distinct from an empty string.
                                if (kv.Value is DBNull)
                                    w.WriteAttributeString("xsi", "nil", null, "true");
                                else
                                    w.WriteString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
                                w.WriteEndElement();
                            }
                        }
                        w.WriteEndElement();
                        // Closes the feature element, then featureMember.
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
            }

            /// <summary>
            /// Null for a curve other than a line or a polyline.
            /// </summary>
            private static List<Point3d> vertices(DBObject obj)
            {
                if (obj is DBPoint)
                    return new List<Point3d>() { ((DBPoint)obj).Position };
                if (obj is BlockReference)
                    return new List<Point3d>() { ((BlockReference)obj).Position };
                if (obj is Line)
                    return new List<Point3d>() { ((Line)obj).StartPoint, ((Line)obj).EndPoint };
                if (obj is Polyline)
                {
                    Polyline pl = (Polyline)obj;
                    // Only vertex positions are taken, one per index from 0 to NumberOfVertices -
                    // 1.
                    return Enumerable.Range(0, pl.NumberOfVertices).Select(pl.GetPoint3dAt).ToList();
                }
                return null;
            }

            private static void geometry(XmlWriter w, List<Point3d> points, bool closed)
            {
                // One point is tested first, so a closed polyline with a single vertex is still
                // written as a point.
                if (points.Count == 1)
                {
                    w.WriteStartElement("gml", "Point", gml);
                    w.WriteElementString("gml", "pos", gml, coordinates(points));
                    w.WriteEndElement();
                    return;
                }
                if (closed)
                {
                    w.WriteStartElement("gml", "Polygon", gml);
                    w.WriteStartElement("gml", "exterior", gml);
                    w.WriteStartElement("gml", "LinearRing", gml);
                    // A GML ring must end on its first position, so a square's 4 vertices give 5
                    // positions; this alters the caller's list.
                    points.Add(points[0]);
                }
                else
                    w.WriteStartElement("gml", "LineString", gml);
                w.WriteStartElement("gml", "posList", gml);
                // Tells readers to group the flat list in threes.
                w.WriteAttributeString("srsDimension", "3");
                w.WriteString(coordinates(points));
                w.WriteEndElement();
                if (closed)
                {
                    // Closes LinearRing and exterior; the next line closes Polygon or LineString.
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }

            private static string coordinates(List<Point3d> points)
            {
                // The "R" format lets each double be read back exactly; points (1,2,0) and (3,4,0)
                // give "1 2 0 3 4 0".
                return string.Join(" ", points.Select(p => string.Format(CultureInfo.InvariantCulture, "{0:R} {1:R} {2:R}", p.X, p.Y, p.Z)));
            }
        }
    }
}
