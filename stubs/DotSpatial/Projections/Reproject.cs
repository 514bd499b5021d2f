// Stands in for DotSpatial.Projections.Reproject: the transformation is ProjNET's, between the two systems.
using ProjNet.CoordinateSystems.Transformations;

namespace DotSpatial.Projections
{
    public static class Reproject
    {
        /// <summary>
        /// Moves numPoints points from source to dest in place, starting at point startIndex: xy holds x,y pairs
        /// (degrees for geographic systems, x east), z the heights or null.
        /// </summary>
        public static void ReprojectPoints(double[] xy, double[] z, ProjectionInfo source, ProjectionInfo dest, int startIndex, int numPoints)
        {
            MathTransform transform = new CoordinateTransformationFactory().CreateFromCoordinateSystems(source.CS, dest.CS).MathTransform;
            for (int i = startIndex; i < startIndex + numPoints; i++)
            {
                double h = z == null ? 0 : z[i];
                transform.Transform(ref xy[2 * i], ref xy[2 * i + 1], ref h);
                if (z != null)
                    z[i] = h;
            }
        }
    }
}
