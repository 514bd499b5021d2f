/*
 * Extension method that turns a Gis_Point into a ZWCAD Point3d by copying its X, Y and Z. The
 * point's projection is not carried over.
 */
using CSCalculator;
using GIS.Model;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace CSCalculator
{
    public static class Gis_PointToZWPoint
    {
        public static Point3d AsZWPoint(this Gis_Point px)
        {
            return new Point3d(px.X, px.Y, px.Z);
        }
    }
}
