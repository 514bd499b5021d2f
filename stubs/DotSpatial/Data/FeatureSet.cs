// Stands in for DotSpatial.Data.FeatureSet and Feature: features of one kind with their attribute rows.
using System.Collections.Generic;
using System.Data;
using NetTopologySuite.Geometries;

namespace DotSpatial.Data
{
    /// <summary>A geometry with its row of the feature set's DataTable.</summary>
    public class Feature
    {
        public Feature(Geometry geometry, DataRow dataRow)
        {
            Geometry = geometry;
            DataRow = dataRow;
        }

        /// <summary>Null for a record without a shape.</summary>
        public Geometry Geometry { get; }
        public DataRow DataRow { get; }
    }

    /// <summary>Features of one FeatureType; their attributes are the rows of DataTable.</summary>
    public class FeatureSet
    {
        public FeatureType FeatureType { get; protected set; }
        public List<Feature> Features { get; } = new List<Feature>();
        public DataTable DataTable { get; } = new DataTable();
    }
}
