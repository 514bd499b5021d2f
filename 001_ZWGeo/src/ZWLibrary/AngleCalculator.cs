using System;
using ZwSoft.ZwCAD.Geometry;

namespace ZWLibrary
{
    public class AngleCalculator
    {
        internal static double AngleOXInRadians(Point3d p1, Point3d p2)
        {
            double a = (p2 - p1).GetAngleTo(Vector3d.XAxis);
            Point3d pn = p1 + Vector3d.YAxis;
            Point3d ps = p1 - Vector3d.YAxis;
            // Being nearer the point one unit above p1 than the one below means p2 lies on the
            // upper side, so the unsigned angle is kept; otherwise it is mirrored to give a 0 to
            // 2π range.
            if (p2.DistanceTo(pn) < p2.DistanceTo(ps))
                return a;
            return 2 * Math.PI - a;
        }

        public static double ComputeAngle(Point3d startPoint, Point3d endPoint, Vector3d xdir, Matrix3d ucs)
        {
            return Library.UIMath.ComputeAngle(startPoint, endPoint, xdir, ucs);
        }
    }
}
