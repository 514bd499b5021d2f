using System.Windows;

namespace WMS
{
    /// <summary>
    /// A box given by its lower left and upper right corners.
    /// </summary>
    public class BBox
    {
        public BBox(double minX, double minY, double maxX, double maxY)
        {
            MinPoint = new Point(minX, minY);
            MaxPoint = new Point(maxX, maxY);
        }

        public Point MinPoint { get; }
        public Point MaxPoint { get; }
    }
}
