// Stands in for DotSpatial.Data.FeatureType: the geometry kind of a feature set.
namespace DotSpatial.Data
{
    /// <summary>Geometry kind of the features of a Shapefile.</summary>
    public enum FeatureType
    {
        Unspecified, Point, Line, Polygon, MultiPoint
    }
}
