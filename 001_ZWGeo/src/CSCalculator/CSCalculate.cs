using ZWCSCalculator;
using ZWGIS;
using ZwSoft.ZwCAD.Geometry;

namespace CSCalculator
{
    public static class CSCalculate
    {
        /// <summary>
        /// Gives the point in the target system. A CSPoint holds X north and Y east, as the
        /// geodetic systems write them; to or from CSNullSystem the numbers stay as they are.
        /// </summary>
        public static CSPoint To(CSPoint point, CSSystem target)
        {
            Point3d px = ZWPointConverter.Convert(new Point3d(point.Y, point.X, 0), point.System.Projection(), target.Projection());
            return new CSPoint(px.Y, px.X, target);
        }
    }
}
