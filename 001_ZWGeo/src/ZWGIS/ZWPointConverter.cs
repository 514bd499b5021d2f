using DotSpatial.Projections;
using ZwSoft.ZwCAD.Geometry;

namespace ZWGIS
{
    /// <summary>
    /// Converts drawing points between coordinate systems.
    /// </summary>
    public static class ZWPointConverter
    {
        /// <summary>
        /// X east and Y north (degrees in a geographic system); Z is kept. Without one of the systems
        /// the point stays where it is.
        /// </summary>
        public static Point3d Convert(Point3d point, ProjectionInfo from, ProjectionInfo to)
        {
            if (from == null || to == null)
                return point;
            double[] xy = { point.X, point.Y };
            Reproject.ReprojectPoints(xy, null, from, to, 0, 1);
            return new Point3d(xy[0], xy[1], point.Z);
        }
    }
}
