// Stands in for DotSpatial.Data.FeatureSet: features with a DataTable, saved through NetTopologySuite.IO.Esri.
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DotSpatial.Projections;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using NetTopologySuite.IO.Esri.Shapefiles.Writers;
using NtsShapefile = NetTopologySuite.IO.Esri.Shapefile;

namespace DotSpatial.Data
{
    /// <summary>Features of one FeatureType, their attributes (one DataTable row each) and projection.</summary>
    public class FeatureSet
    {
        public FeatureSet() { }

        public FeatureSet(FeatureType featureType) { FeatureType = featureType; }

        public FeatureType FeatureType { get; protected set; }
        public List<IFeature> Features { get; } = new List<IFeature>();
        public DataTable DataTable { get; } = new DataTable();
        public ProjectionInfo Projection { get; set; }

        /// <summary>Adds a feature with a new, empty row of DataTable.</summary>
        public IFeature AddFeature(Geometry geometry)
        {
            var row = DataTable.NewRow();
            DataTable.Rows.Add(row);
            var f = new Feature { Geometry = geometry, DataRow = row };
            Features.Add(f);
            return f;
        }

        /// <summary>Writes the set as a shapefile (.shp, .shx, .dbf and, with a Projection, .prj).</summary>
        public void SaveAs(string fileName, bool overwrite)
        {
            if (!overwrite && File.Exists(fileName)) throw new IOException(fileName);
            var cols = DataTable.Columns.Cast<DataColumn>().ToList();
            var options = new ShapefileWriterOptions(ToShapeType(FeatureType), cols.Select(c => DbfField.Create(c.ColumnName, c.DataType)).ToArray())
            {
                Projection = Projection?.ToEsriString()
            };
            using (var w = NtsShapefile.OpenWrite(fileName, options))
            {
                foreach (var f in Features)
                {
                    w.Geometry = f.Geometry;
                    foreach (var c in cols) w.Fields[c.ColumnName].Value = f.DataRow[c] is System.DBNull ? null : f.DataRow[c];
                    w.Write();
                }
            }
        }

        private static ShapeType ToShapeType(FeatureType t) =>
            t == FeatureType.Point ? ShapeType.Point : t == FeatureType.Line ? ShapeType.PolyLine : t == FeatureType.MultiPoint ? ShapeType.MultiPoint : ShapeType.Polygon;
    }
}
