/*
 * Small extension methods that convert points between 2D and 3D, measure 2D extents, copy polyline
 * vertices and remove a group of ids from a collection.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWLibrary
{
    public static class GeometryExtensions
    {
        public static Point2d As2D(this Point3d p)
        {
            return new Point2d(p.X, p.Y);
        }

        public static Point3d As3D(this Point2d p)
        {
            // Z is set to 0, so a round trip through As2D drops any elevation.
            return new Point3d(p.X, p.Y, 0);
        }

        public static Vector2d Size(this Extents2d e)
        {
            // For example, extents from (1,2) to (4,7) give the vector (3,5).
            return new Vector2d(e.Width(), e.Height());
        }

        public static double Width(this Extents2d e)
        {
            return e.MaxPoint.X - e.MinPoint.X;
        }

        public static double Height(this Extents2d e)
        {
            return e.MaxPoint.Y - e.MinPoint.Y;
        }

        public static Point3dCollection Coordinates3d(this Polyline p)
        {
            Point3dCollection points = new Point3dCollection();
            // Vertices are copied in index order, from 0 to NumberOfVertices - 1.
            for (int i = 0; i < p.NumberOfVertices; i++)
                points.Add(p.GetPoint3dAt(i));
            return points;
        }

        public static void Remove(this ObjectIdCollection ids, ObjectIdCollection toRemove)
        {
            // Each id of toRemove is taken out of ids in place; nothing new is returned.
            foreach (ObjectId id in toRemove)
                ids.Remove(id);
        }
    }
}
