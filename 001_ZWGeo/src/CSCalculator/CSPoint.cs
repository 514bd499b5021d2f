namespace CSCalculator
{
    /// <summary>
    /// A point given in a coordinate system.
    /// </summary>
    public class CSPoint
    {
        public CSPoint(double x, double y, CSSystem system)
        {
            X = x;
            Y = y;
            System = system;
        }

        public double X { get; }
        public double Y { get; }
        public CSSystem System { get; }
    }
}
