using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZWLibrary;

namespace ZWGIS
{
    /// <summary>
    /// Draws shapefile features; its debug printing is off until SHP_DebugPrint turns it on.
    /// </summary>
    public static class ShpDrawer
    {
        public static bool DebugPrintIsDisabled { get; set; } = true;

        /// <summary>
        /// Draws each part of the geometry into the space: a point as a point, or as a reference of
        /// symbol when that is not null; a line as an open polyline; each ring of a polygon as a
        /// closed polyline, whose ids, the outer ring's first, are added to polygons as one polygon.
        /// Every coordinate goes through convert.
        /// </summary>
        public static List<ObjectId> Draw(Geometry geometry, BlockTableRecord space, Transaction tr, Func<Point3d, Point3d> convert, ObjectId symbol, List<ObjectIdCollection> polygons)
        {
            List<ObjectId> ids = new List<ObjectId>();
            if (geometry is GeometryCollection parts)
            {
                foreach (Geometry part in parts.Geometries)
                    ids.AddRange(Draw(part, space, tr, convert, symbol, polygons));
            }
            else if (geometry is Point p)
            {
                Point3d at = convert(point(p.Coordinate));
                ids.Add(append(symbol.IsNull ? (Entity)new DBPoint(at) : new BlockReference(at, symbol), space, tr));
            }
            else if (geometry is LineString line)
            {
                ids.Add(append(polyline(line, false, convert), space, tr));
            }
            else if (geometry is Polygon polygon)
            {
                ObjectIdCollection rings = new ObjectIdCollection();
                foreach (LineString ring in new[] { polygon.ExteriorRing }.Concat(polygon.InteriorRings))
                    rings.Add(append(polyline(ring, true, convert), space, tr));
                ids.AddRange(rings);
                polygons.Add(rings);
            }
            return ids;
        }

        static Point3d point(Coordinate c)
        {
            return new Point3d(c.X, c.Y, double.IsNaN(c.Z) ? 0 : c.Z);
        }

        /// <summary>
        /// A closed ring leaves out its last coordinate, which repeats the first.
        /// </summary>
        static Polyline polyline(LineString line, bool closed, Func<Point3d, Point3d> convert)
        {
            Polyline pl = new Polyline() { Closed = closed };
            Coordinate[] cs = line.Coordinates;
            for (int i = 0; i < cs.Length - (closed ? 1 : 0); i++)
            {
                Point3d p = convert(point(cs[i]));
                if (i == 0)
                    pl.Elevation = p.Z;
                pl.AddVertexAt(i, new Point2d(p.X, p.Y), 0, 0, 0);
            }
            return pl;
        }

        static ObjectId append(Entity entity, BlockTableRecord space, Transaction tr)
        {
            ObjectId id = space.AppendEntity(entity);
            tr.AddNewlyCreatedDBObject(entity, true);
            if (!DebugPrintIsDisabled)
                ZWPrinter.Print(string.Format(ZWGis_Text.Get("IDS_SHP_Import_DebugDrawn"), entity.GetType().Name, entity.Handle));
            return id;
        }
    }
}
