using DotSpatial.Projections;

namespace GIS.Model
{
    /// <summary>
    /// A point with the projection of its coordinates; default(Gis_Point) is not initialized.
    /// </summary>
    public struct Gis_Point
    {
        bool _initialized;

        public Gis_Point(double x, double y, double z, ProjectionInfo projection)
        {
            X = x;
            Y = y;
            Z = z;
            Projection = projection;
            _initialized = true;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public ProjectionInfo Projection { get; }

        public bool IsInitialized()
        {
            return _initialized;
        }
    }
}
