namespace CSCalculator
{
    /// <summary>
    /// A coordinate pair as typed by the user.
    /// </summary>
    public class CSCoordinates
    {
        public CSCoordinates(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
    }
}
