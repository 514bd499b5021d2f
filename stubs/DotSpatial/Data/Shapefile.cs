// Stands in for DotSpatial.Data.Shapefile: a shapefile read whole through NetTopologySuite.IO.Esri.
using System;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using DotSpatial.Projections;
using NtsShapefile = NetTopologySuite.IO.Esri.Shapefile;

namespace DotSpatial.Data
{
    /// <summary>A FeatureSet read from a .shp file with its .dbf attributes and .prj projection.</summary>
    public class Shapefile : FeatureSet
    {
        /// <summary>Reads all features of a .shp file; deleted records are skipped.</summary>
        public static Shapefile OpenFile(string fileName)
        {
            var sf = new Shapefile();
            using (var r = NtsShapefile.OpenRead(fileName))
            {
                var type = r.ShapeType.ToString();
                sf.FeatureType = type.StartsWith("Point") ? FeatureType.Point : type.StartsWith("PolyLine") ? FeatureType.Line
                    : type.StartsWith("Polygon") ? FeatureType.Polygon : type.StartsWith("MultiPoint") ? FeatureType.MultiPoint : FeatureType.Unspecified;
                if (!string.IsNullOrEmpty(r.Projection)) sf.Projection = ProjectionInfo.FromEsriString(r.Projection);
                foreach (var f in r.Fields) sf.DataTable.Columns.Add(f.Name, ColumnType(f));
                while (r.Read(out bool deleted))
                {
                    if (deleted) continue;
                    var row = sf.DataTable.NewRow();
                    foreach (var f in r.Fields) row[f.Name] = f.Value ?? DBNull.Value;
                    sf.DataTable.Rows.Add(row);
                    sf.Features.Add(new Feature { Geometry = r.Geometry, DataRow = row });
                }
            }
            return sf;
        }

        private static Type ColumnType(DbfField f) =>
            f is DbfCharacterField ? typeof(string) : f is DbfNumericInt32Field ? typeof(int) : f is DbfNumericInt64Field ? typeof(long)
            : f is DbfNumericDecimalField ? typeof(decimal) : f is DbfLogicalField ? typeof(bool) : f is DbfDateField ? typeof(DateTime) : typeof(double);
    }
}
