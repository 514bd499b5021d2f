// Stands in for DotSpatial.Data.Shapefile: a shapefile (.shp with its .dbf) read whole through NetTopologySuite.IO.Esri.Shapefile.
using System;
using System.Data;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using NetTopologySuite.IO.Esri.Shapefiles.Readers;

namespace DotSpatial.Data
{
    /// <summary>A shapefile, whose features are all of one FeatureType.</summary>
    public class Shapefile : FeatureSet
    {
        /// <summary>Reads the shapes and the attribute table; a missing or damaged file throws.</summary>
        public static Shapefile OpenFile(string fileName)
        {
            // This stub returns a plain Shapefile for every shape type, unlike DotSpatial's
            // OpenFile, which returns a PointShapefile, LineShapefile, PolygonShapefile or
            // MultiPointShapefile by the header's type.
            Shapefile sf = new Shapefile();
            using (ShapefileReader r = NetTopologySuite.IO.Esri.Shapefile.OpenRead(fileName))
            {
                sf.FeatureType = Kind(r.ShapeType);
                foreach (DbfField f in r.Fields)
                    sf.DataTable.Columns.Add(f.Name, ColumnType(f));
                while (r.Read(out bool deleted))
                {
                    if (deleted)
                        continue;
                    DataRow row = sf.DataTable.NewRow();
                    for (int i = 0; i < r.Fields.Count; i++)
                        row[i] = r.Fields[i].Value ?? DBNull.Value;
                    sf.DataTable.Rows.Add(row);
                    sf.Features.Add(new Feature(r.Geometry.IsEmpty ? null : r.Geometry, row));
                }
            }
            return sf;
        }

        static FeatureType Kind(ShapeType t)
        {
            switch (t)
            {
                case ShapeType.Point: case ShapeType.PointM: case ShapeType.PointZM: return FeatureType.Point;
                case ShapeType.MultiPoint: case ShapeType.MultiPointM: case ShapeType.MultiPointZM: return FeatureType.MultiPoint;
                case ShapeType.PolyLine: case ShapeType.PolyLineM: case ShapeType.PolyLineZM: return FeatureType.Line;
                case ShapeType.Polygon: case ShapeType.PolygonM: case ShapeType.PolygonZM: return FeatureType.Polygon;
                default: return FeatureType.Unspecified;
            }
        }

        static Type ColumnType(DbfField f)
        {
            switch (f)
            {
                case DbfCharacterField _: return typeof(string);
                case DbfDateField _: return typeof(DateTime);
                case DbfLogicalField _: return typeof(bool);
                case DbfNumericInt32Field _: return typeof(int);
                case DbfNumericInt64Field _: return typeof(long);
                default: return typeof(double);
            }
        }
    }
}
