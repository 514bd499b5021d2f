using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using GIS;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Shapefiles.Writers;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using ZWGeo;

namespace ZWGIS
{
    /// <summary>
    /// Writes entities and their data to the shapefile named in the options, with one field per
    /// data field and the .prj of the chosen projection (from the Projections folder). Points and
    /// block references are written as points, lines and open polylines as lines, closed polylines
    /// as polygons. A shapefile holds one shape type, so entities of several types are written to
    /// one file per type, named with the type after an underscore (e.g. "roads_Polygon.shp").
    /// </summary>
    public class ZWSHP_Exporter
    {
        private static readonly GeometryFactory factory = new GeometryFactory();
        private ObjectIdCollection ids;
        private Gis_Export_options options;
        private Transaction tr;

        public ZWSHP_Exporter(ObjectIdCollection ids, Gis_Export_options options, Transaction tr)
        {
            this.ids = ids;
            this.options = options;
            this.tr = tr;
        }

        /// <summary>
        /// NoInput when no entity can be written, NoData when none of those has data; only the
        /// entities with data are written.
        /// </summary>
        public ErrorStatus Run()
        {
            if (!ids.Cast<ObjectId>().Any(id => geometry(tr.GetObject(id, OpenMode.ForRead)) != null))
                return ErrorStatus.NoInput;

            ShpEntities entities = new ShpEntities();
            entities.AddRange(ShpEntities.Create(ids, tr).Where(e => geometry(tr.GetObject(e.Id, OpenMode.ForRead)) != null));
            if (entities.Count == 0)
                return ErrorStatus.NoData;

            DataTable table = entities.Table;
            List<DataColumn> columns = table.Columns.Cast<DataColumn>().Where(c => c.ColumnName != ShpEntities.IdColumn).ToList();
            // dBASE field names hold 10 bytes, in the writer's UTF-8: a longer name is cut, ending in a number where cuts clash.
            foreach (DataColumn c in columns)
                for (int n = 0; Encoding.UTF8.GetByteCount(c.ColumnName) > 10; n++)
                {
                    string name = c.ColumnName;
                    while (Encoding.UTF8.GetByteCount(name + n.ToString("#")) > 10)
                        name = name.Substring(0, name.Length - 1);
                    if (!table.Columns.Contains(name + n.ToString("#")))
                        c.ColumnName = name + n.ToString("#");
                }
            string prj = Path.Combine(ZWGeoApp.PrjFilesPath, options.EPSG + ".prj");

            var features = entities.Zip(table.Rows.Cast<DataRow>(), (e, r) => new { e, f = feature(r, columns) }).ToList();
            // A closed polyline inside another of the same record (table and values) is that polygon's hole;
            // larger ones first, so that an island inside a hole stays a polygon.
            foreach (var h in features.Where(x => x.f.Geometry is Polygon).OrderByDescending(x => x.f.Geometry.Area).ToList())
            {
                var outer = features.FirstOrDefault(x => x != h && x.f.Geometry is Polygon && x.e.Tablename == h.e.Tablename && x.e.Data.SequenceEqual(h.e.Data) && x.f.Geometry.Contains(h.f.Geometry));
                if (outer == null)
                    continue;
                Polygon p = (Polygon)outer.f.Geometry;
                outer.f.Geometry = factory.CreatePolygon(p.Shell, p.Holes.Append(((Polygon)h.f.Geometry).Shell).ToArray());
                features.Remove(h);
            }

            var byType = features.Select(x => x.f).GroupBy(f => f.Geometry.OgcGeometryType).ToList();
            foreach (var group in byType)
            {
                ShapefileWriterOptions o = new ShapefileWriterOptions(shapeType(group.Key));
                foreach (DataColumn c in columns)
                    o.AddField(c.ColumnName, c.DataType);
                if (File.Exists(prj))
                    o.Projection = File.ReadAllText(prj);

                string path = options.Path;
                if (byType.Count > 1)
                    path = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + "_" + group.Key + ".shp");
                using (ShapefileWriter w = Shapefile.OpenWrite(path, o))
                {
                    // The writer numbers the empty values of a field named Id (its DbfWriter's private IdField); they stay empty.
                    object dbf = typeof(ShapefileWriter).GetField("DbfWriter", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(w);
                    dbf.GetType().GetField("IdField", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dbf, null);
                    w.Write(group);
                }
            }
            return ErrorStatus.OK;
        }

        private Feature feature(DataRow row, List<DataColumn> columns)
        {
            AttributesTable attributes = new AttributesTable();
            foreach (DataColumn c in columns)
                attributes.Add(c.ColumnName, row.IsNull(c) ? null : row[c]);
            return new Feature(geometry(tr.GetObject((ObjectId)row[ShpEntities.IdColumn], OpenMode.ForRead)), attributes);
        }

        private static ShapeType shapeType(OgcGeometryType type)
        {
            if (type == OgcGeometryType.Point)
                return ShapeType.Point;
            return type == OgcGeometryType.Polygon ? ShapeType.Polygon : ShapeType.PolyLine;
        }

        /// <summary>
        /// Null for an entity that cannot be written.
        /// </summary>
        private static Geometry geometry(DBObject obj)
        {
            switch (obj)
            {
                case DBPoint p:
                    return factory.CreatePoint(coordinate(p.Position));
                case BlockReference b:
                    return factory.CreatePoint(coordinate(b.Position));
                case Line l:
                    return factory.CreateLineString(new[] { coordinate(l.StartPoint), coordinate(l.EndPoint) });
                case Polyline pl:
                    List<Coordinate> cs = Enumerable.Range(0, pl.NumberOfVertices).Select(i => coordinate(pl.GetPoint3dAt(i))).ToList();
                    if (!pl.Closed)
                        return factory.CreateLineString(cs.ToArray());
                    cs.Add(cs[0]);
                    return factory.CreatePolygon(cs.ToArray());
            }
            return null;
        }

        private static Coordinate coordinate(Point3d p)
        {
            return new Coordinate(p.X, p.Y);
        }
    }
}
