// Stands in for DotSpatial.Projections.Reproject: hands the points on to a ProjNET transformation.
using ProjNet.CoordinateSystems.Transformations;

namespace DotSpatial.Projections
{
    /// <summary>Transforms coordinates between two ProjectionInfos.</summary>
    public static class Reproject
    {
        /// <summary>Transforms in place numPoints points from startIndex: xy holds x,y pairs, z (may be null) the heights.</summary>
        public static void ReprojectPoints(double[] xy, double[] z, ProjectionInfo source, ProjectionInfo dest, int startIndex, int numPoints)
        {
            var t = new CoordinateTransformationFactory().CreateFromCoordinateSystems(source.CS, dest.CS).MathTransform;
            for (int i = startIndex; i < startIndex + numPoints; i++)
            {
                double x = xy[2 * i], y = xy[2 * i + 1];
                if (z == null)
                {
                    t.Transform(ref x, ref y);
                }
                else
                {
                    t.Transform(ref x, ref y, ref z[i]);
                }
                xy[2 * i] = x;
                xy[2 * i + 1] = y;
            }
        }
    }
}
