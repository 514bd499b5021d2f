/*
 * Evaluate reads the boundary's vertices, walks every object of the current space, keeps those
 * that carry data and whose sample points from points all pass inside, and after committing hands
 * the kept ids to SelectorByObjectIds. The boundary is read as a ring of its vertices, closed even
 * when the polyline is open.
 */
using System.Collections.Generic;
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZWLibrary;

namespace ZWGIS
{
    /// <summary>
    /// Selects the entities with data in the current space that lie wholly inside a boundary
    /// polyline; other boundaries select nothing.
    /// </summary>
    public class Shp_SelectorByArea
    {
        private ObjectId boundary;

        public Shp_SelectorByArea(ObjectId boundary)
        {
            this.boundary = boundary;
        }

        public void Evaluate()
        {
            ObjectIdCollection found = new ObjectIdCollection();
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Polyline b = tr.GetObject(boundary, OpenMode.ForRead) as Polyline;
                // Returning here also skips the selection call.
                if (b == null)
                    return;

                List<Point3d> area = points(b);
                BlockTableRecord space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForRead);
                foreach (ObjectId id in space)
                {
                    // Skipped so the boundary cannot select itself.
                    if (id == boundary)
                        continue;

                    ShpEntity e = ShpEntityFactory.Create(id, tr);
                    if (e == null || e.Data == null)
                        continue;

                    if (points(tr.GetObject(id, OpenMode.ForRead)).All(p => inside(p, area)))
                        found.Add(id);
                }
                tr.Commit();
            }
            SelectorByObjectIds.Select(found);
        }

        /// <summary>
        /// Insertion point of points and blocks, vertices of polylines, extents corners of other
        /// curves.
        /// </summary>
        private static List<Point3d> points(DBObject obj)
        {
            List<Point3d> result = new List<Point3d>();
            switch (obj)
            {
                case DBPoint p: result.Add(p.Position); break;
                case BlockReference br: result.Add(br.Position); break;
                case Polyline pl:
                    for (int i = 0; i < pl.NumberOfVertices; i++)
                        result.Add(pl.GetPoint3dAt(i));
                    break;
                case Entity e: result.Add(e.GeomExtents.MinPoint); result.Add(e.GeomExtents.MaxPoint); break;
            }
            return result;
        }

        /// <summary>
        /// Ray casting in XY over the vertices; arcs of the boundary count as straight.
        /// </summary>
        private static bool inside(Point3d p, List<Point3d> area)
        {
            bool result = false;
            // j trails i, starting at the last vertex, so the edge from the last vertex back to
            // the first is tested too.
            for (int i = 0, j = area.Count - 1; i < area.Count; j = i++)
            {
                Point3d a = area[i], b = area[j];
                // The first test passes only when a.Y and b.Y differ, so the division never
                // divides by zero. Example: square (0,0),(10,0),(10,10),(0,10) with p = (5,5):
                // only edges (0,0)-(0,10) and (10,10)-(10,0) span y = 5, crossing at x = 0 and x =
                // 10; only 5 < 10 holds, so one flip gives inside.
                if ((a.Y > p.Y) != (b.Y > p.Y) && p.X < (b.X - a.X) * (p.Y - a.Y) / (b.Y - a.Y) + a.X)
                    result = !result;
            }
            return result;
        }
    }
}
