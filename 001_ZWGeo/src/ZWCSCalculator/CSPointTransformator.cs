/*
 * Wraps a CSPoint so that a ZWCAD Point3d can be converted between CSSystem coordinate systems
 * through CSCalculate.To. Each conversion swaps the axes: the drawing's Y becomes the CSPoint's
 * first value and X its second. TransformTo swaps them back and sets Z to 0, so a point (10, 20,
 * 5) enters as (20, 10) and returns with Z = 0.
 */
using CSCalculator;
using ZwSoft.ZwCAD.Geometry;

namespace ZWCSCalculator
{
    public class CSPointTransformator
    {
        private CSPoint _cspoint;

        public CSPointTransformator(CSPoint px)
        {
            _cspoint = px;
        }

        public CSPointTransformator(Point3d px, CSSystem from)
        {
            Set(px, from);
        }

        public static Point3d Transform(Point3d px, CSSystem from, CSSystem target)
        {
            CSPointTransformator transformator = new CSPointTransformator(px, from);
            return transformator.TransformTo(target);
        }

        public Point3d TransformTo(CSSystem target)
        {
            CSPoint PxTo = CSCalculate.To(_cspoint, target);
            return new Point3d(PxTo.Y,PxTo.X,0);
        }

        public void Set(Point3d px, CSSystem from)
        {
            _cspoint = new CSPoint(px.Y, px.X, from);
        }
    }
}
