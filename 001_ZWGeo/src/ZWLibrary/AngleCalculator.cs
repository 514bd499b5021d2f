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
            // Being no farther from the point one unit above p1 than from the one below means p2
            // lies on the upper side or on the X axis, so the unsigned angle is kept; otherwise it
            // is mirrored, giving a range from 0 up to but not including 2π.
            if (p2.DistanceTo(pn) <= p2.DistanceTo(ps))
                return a;
            return 2 * Math.PI - a;
        }

        public static double ComputeAngle(Point3d startPoint, Point3d endPoint, Vector3d xdir, Matrix3d ucs)
        {
            return Library.UIMath.ComputeAngle(startPoint, endPoint, xdir, ucs);
        }
    }
}
