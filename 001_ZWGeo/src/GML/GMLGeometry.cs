using System.Collections.Generic;

namespace GML
{
    /// <summary>
    /// One geometry of a feature: a point, a line or a polygon, each position x, y[, z] as written.
    /// </summary>
    public class GMLGeometry
    {
        public GMLGeometry(string name, List<List<double[]>> parts, bool closed)
        {
            Name = name;
            Parts = parts;
            Closed = closed;
        }

        /// <summary>
        /// The GML element's name: Point, LineString, Polygon, ...
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// A point's one position, a line's positions, or a polygon's rings (the exterior first);
        /// null when the geometry is of a kind that cannot be read.
        /// </summary>
        public List<List<double[]>> Parts { get; }

        /// <summary>
        /// True for the rings of a polygon and for a lone ring.
        /// </summary>
        public bool Closed { get; }
    }
}
