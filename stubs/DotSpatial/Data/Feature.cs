// Stands in for DotSpatial.Data.Feature.
using System.Data;
using NetTopologySuite.Geometries;

namespace DotSpatial.Data
{
    /// <summary>One feature of a FeatureSet.</summary>
    public class Feature : IFeature
    {
        public Geometry Geometry { get; set; }
        public DataRow DataRow { get; set; }
    }
}
