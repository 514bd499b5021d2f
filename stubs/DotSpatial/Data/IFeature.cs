// Stands in for DotSpatial.Data.IFeature: a NetTopologySuite geometry with its attribute row.
using System.Data;
using NetTopologySuite.Geometries;

namespace DotSpatial.Data
{
    /// <summary>One feature: its geometry and its row of the set's DataTable.</summary>
    public interface IFeature
    {
        Geometry Geometry { get; set; }
        DataRow DataRow { get; set; }
    }
}
