// Stands in for DotSpatial.Data.Shapefile: only the FeatureType that the plug-in reads.
namespace DotSpatial.Data
{
    /// <summary>A shapefile, whose features are all of one FeatureType.</summary>
    public class Shapefile
    {
        public FeatureType FeatureType { get; }
    }
}
