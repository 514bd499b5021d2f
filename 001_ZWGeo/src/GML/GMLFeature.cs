using System.Collections.Generic;

namespace GML
{
    /// <summary>
    /// A feature read from GML: its type (the element's name), its id, geometries and properties.
    /// </summary>
    public class GMLFeature
    {
        public GMLFeature(string type, string id)
        {
            Type = type;
            Id = id;
        }

        public string Type { get; }

        /// <summary>
        /// The gml:id or fid; null when the feature has none.
        /// </summary>
        public string Id { get; }

        public List<GMLGeometry> Geometries { get; } = new List<GMLGeometry>();

        /// <summary>
        /// Text values by property name, in file order; DBNull for a nil property.
        /// </summary>
        public Dictionary<string, object> Properties { get; } = new Dictionary<string, object>();
    }
}
