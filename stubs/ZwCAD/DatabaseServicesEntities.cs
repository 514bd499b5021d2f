// Stands in for the ZWCAD .NET API (ZwSoft.ZwCAD.DatabaseServices): the entity types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using ZwSoft.ZwCAD.Geometry;
using Exception = ZwSoft.ZwCAD.Runtime.Exception;
using ErrorStatus = ZwSoft.ZwCAD.Runtime.ErrorStatus;

namespace ZwSoft.ZwCAD.DatabaseServices
{
    public enum AttachmentPoint { TopLeft = 1, MiddleCenter = 5 }
    public enum ClipBoundaryType { Poly = 2 }

    /// <summary>Base of drawable objects: layer, colour, extents and transformation.</summary>
    public abstract class Entity : DBObject
    {
        string layer;
        protected Entity()
        {
            Database db = HostApplicationServices.WorkingDatabase;
            layer = db == null ? "0" : ((SymbolTableRecord)db.Clayer.O).Name;
        }
        /// <summary>The layer must exist in the entity's (or the working) database.</summary>
        public string Layer { get => layer; set { layer = value; CheckLayer(Database ?? HostApplicationServices.WorkingDatabase); } }
        public virtual Extents3d GeomExtents => throw new Exception(ErrorStatus.InvalidInput);
        /// <summary>
        /// Entities that do not override this, Hatch among them, stay unchanged under TransformBy
        /// in this stub, whereas the ZWCAD API moves, rotates and scales each entity's geometry.
        /// </summary>
        public virtual void TransformBy(Matrix3d transform) { }

        internal void CheckLayer(Database db)
        {
            if (db != null && !((LayerTable)db.LayerTableId.O).Has(layer)) throw new Exception(ErrorStatus.KeyNotFound);
        }

        internal static Extents3d Ext(IEnumerable<Point3d> points)
        {
            Extents3d? r = null;
            foreach (Point3d p in points)
                if (r == null) r = new Extents3d(p, p); else { Extents3d e = r.Value; e.AddPoint(p); r = e; }
            return r ?? throw new Exception(ErrorStatus.InvalidInput);
        }

        /// <summary>Extents of a rectangle given in a frame rotated about p.</summary>
        internal static Extents3d Box(Point3d p, double rot, double x0, double y0, double w, double h)
        {
            Vector3d u = new Vector3d(Math.Cos(rot), Math.Sin(rot), 0), v = new Vector3d(-u.Y, u.X, 0);
            return Ext(new[] { 0, 1, 2, 3 }.Select(i => p + u * (x0 + (i & 1) * w) + v * (y0 + (i >> 1) * h)));
        }

        /// <summary>The rotation after the transform, and the scale along it.</summary>
        internal static double Rot(Matrix3d m, double rot, out double scale)
        {
            Vector3d d = new Vector3d(Math.Cos(rot), Math.Sin(rot), 0).TransformBy(m);
            scale = d.Length;
            double a = Math.Atan2(d.Y, d.X);
            return a < 0 ? a + 2 * Math.PI : a;
        }
    }

    /// <summary>Base of lines and polylines.</summary>
    public abstract class Curve : Entity
    {
        public virtual Point3d StartPoint => default(Point3d);
        public virtual Point3d EndPoint => default(Point3d);
        public virtual double Area => 0;
        public virtual void ReverseCurve() { }
    }

    public class Line : Curve
    {
        Point3d s, e;
        public Line(Point3d pointer1, Point3d pointer2) { s = pointer1; e = pointer2; }
        public override Point3d StartPoint => s;
        public override Point3d EndPoint => e;
        public override Extents3d GeomExtents => Ext(new[] { s, e });
        public override void TransformBy(Matrix3d m) { s = m * s; e = m * e; }
        public override void ReverseCurve() { Point3d t = s; s = e; e = t; }
    }

    /// <summary>A lightweight polyline: 2D vertices with bulges and widths at one elevation.</summary>
    public class Polyline : Curve
    {
        struct V { public Point2d P; public double B, S, E; }
        List<V> v = new List<V>();
        public Polyline() { }
        public int NumberOfVertices => v.Count;
        public bool Closed { get; set; }
        public double Elevation { get; set; }
        public void AddVertexAt(int index, Point2d pt, double bulge, double startWidth, double endWidth) =>
            v.Insert(index, new V { P = pt, B = bulge, S = startWidth, E = endWidth });
        public void RemoveVertexAt(int index) => v.RemoveAt(index);
        public Point2d GetPoint2dAt(int index) => v[index].P;
        public void SetPointAt(int index, Point2d pt) => v[index] = new V { P = pt, B = v[index].B, S = v[index].S, E = v[index].E };
        public Point3d GetPoint3dAt(int index) => new Point3d(v[index].P.X, v[index].P.Y, Elevation);
        public double GetBulgeAt(int index) => v[index].B;
        public override Point3d StartPoint => GetPoint3dAt(0);
        public override Point3d EndPoint => GetPoint3dAt(Closed ? 0 : v.Count - 1);

        public double Length
        {
            get
            {
                double l = 0;
                for (int i = 0; i < (Closed ? v.Count : v.Count - 1); i++)
                {
                    double c = v[i].P.DistanceTo(v[(i + 1) % v.Count].P), t = 4 * Math.Atan(Math.Abs(v[i].B));
                    l += t == 0 ? c : c * t / (2 * Math.Sin(t / 2));
                }
                return l;
            }
        }

        /// <summary>The area enclosed, as if closed; bulged segments add or cut their arc segments.</summary>
        public override double Area
        {
            get
            {
                double a = 0;
                for (int i = 0; i < v.Count; i++)
                {
                    Point2d p = v[i].P, q = v[(i + 1) % v.Count].P;
                    a += (p.X * q.Y - q.X * p.Y) / 2;
                    if (v[i].B == 0 || (!Closed && i == v.Count - 1)) continue;
                    double t = 4 * Math.Atan(v[i].B), r = p.DistanceTo(q) / (2 * Math.Sin(t / 2));
                    a += r * r * (t - Math.Sin(t)) / 2;
                }
                return Math.Abs(a);
            }
        }

        public override void ReverseCurve()
        {
            V[] o = v.ToArray();
            int n = o.Length;
            for (int j = 0; j < n; j++)
            {
                V s = o[j < n - 1 ? n - 2 - j : n - 1];
                v[j] = new V { P = o[n - 1 - j].P, B = -s.B, S = s.E, E = s.S };
            }
        }

        public override Extents3d GeomExtents => Ext(Enumerable.Range(0, v.Count).Select(GetPoint3dAt));

        public override void TransformBy(Matrix3d m)
        {
            double k = Vector3d.XAxis.TransformBy(m).Length, det = m[0, 0] * m[1, 1] - m[0, 1] * m[1, 0];
            Point3d[] p = Enumerable.Range(0, v.Count).Select(i => m * GetPoint3dAt(i)).ToArray();
            for (int i = 0; i < p.Length; i++)
                v[i] = new V { P = new Point2d(p[i].X, p[i].Y), B = det < 0 ? -v[i].B : v[i].B, S = v[i].S * k, E = v[i].E * k };
            if (p.Length > 0) Elevation = p[0].Z;
        }

        internal override void CopyParts() => v = new List<V>(v);
    }

    public enum HatchPatternType { PreDefined = 1 }
    public enum HatchLoopTypes { Default = 0, Outermost = 16 }

    /// <summary>A fill bounded by loops of boundary entities; its extents are theirs.</summary>
    public class Hatch : Entity
    {
        readonly List<ObjectIdCollection> loops = new List<ObjectIdCollection>();
        readonly List<HatchLoopTypes> types = new List<HatchLoopTypes>();
        public string PatternName { get; private set; } = "";
        public HatchPatternType PatternType { get; private set; }
        public bool Associative { get; set; }
        public int NumberOfLoops => loops.Count;
        /// <summary>
        /// Does nothing in this stub; in the ZWCAD API it sets the entity's layer, colour, linetype
        /// and similar properties from the database's current defaults.
        /// </summary>
        public void SetDatabaseDefaults() { }
        public void SetHatchPattern(HatchPatternType patType, string patName) { PatternType = patType; PatternName = patName; }
        public void AppendLoop(HatchLoopTypes loopType, ObjectIdCollection dbObjIds) { loops.Add(dbObjIds); types.Add(loopType); }
        public HatchLoopTypes LoopTypeAt(int loopIndex) => types[loopIndex];
        /// <summary>
        /// Here it only checks that at least one loop was appended, whereas the ZWCAD API computes
        /// the pattern lines that fill the boundary loops.
        /// </summary>
        public void EvaluateHatch(bool underEstimateNumLines) { if (loops.Count == 0) throw new Exception(ErrorStatus.InvalidInput); }
        public override Extents3d GeomExtents =>
            Ext(loops.SelectMany(l => l).Select(i => ((Entity)i.O).GeomExtents).SelectMany(e => new[] { e.MinPoint, e.MaxPoint }));
    }

    public class DBPoint : Entity
    {
        public DBPoint(Point3d position) { Position = position; }
        public Point3d Position { get; set; }
        public override Extents3d GeomExtents => new Extents3d(Position, Position);
        public override void TransformBy(Matrix3d m) => Position = m * Position;
    }

    /// <summary>Single-line text; its extents take 0.7 of the height per character.</summary>
    public class DBText : Entity
    {
        public Point3d Position { get; set; }
        public double Height { get; set; } = 2.5;
        public string TextString { get; set; } = "";
        public double Rotation { get; set; }
        public ObjectId TextStyleId { get; set; } = HostApplicationServices.WorkingDatabase?.Textstyle ?? ObjectId.Null;
        /// <summary>
        /// The width is estimated from the character count in this stub, while the ZWCAD API
        /// measures the text with its font.
        /// </summary>
        public override Extents3d GeomExtents => Box(Position, Rotation, 0, 0, 0.7 * Height * Math.Max(1, (TextString ?? "").Length), Height);
        public override void TransformBy(Matrix3d m)
        {
            Position = m * Position;
            Rotation = Rot(m, Rotation, out double k);
            Height *= k;
        }
    }

    public class AttributeDefinition : DBText
    {
        public AttributeDefinition(Point3d position, string text, string tag, string prompt, ObjectId style)
        {
            Position = position; TextString = text; Tag = tag; TextStyleId = style;
        }
        public string Tag { get; set; }
    }

    public class AttributeReference : DBText
    {
        public string Tag { get; set; }
        /// <summary>Takes tag, value and placement from the definition, placed by the block transform.</summary>
        public void SetAttributeFromBlock(AttributeDefinition attDef, Matrix3d blockTransform)
        {
            Tag = attDef.Tag; TextString = attDef.TextString; Height = attDef.Height; Rotation = attDef.Rotation;
            Position = attDef.Position; TextStyleId = attDef.TextStyleId; Layer = attDef.Layer;
            TransformBy(blockTransform);
        }
    }

    /// <summary>Multi-line text; lines are split at \P or a line break.</summary>
    public class MText : Entity
    {
        public Point3d Location { get; set; }
        public string Contents { get; set; } = "";
        public double Rotation { get; set; }
        public double TextHeight { get; set; } = 2.5;
        public double Width { get; set; }
        public AttachmentPoint Attachment { get; set; } = AttachmentPoint.TopLeft;
        public ObjectId TextStyleId { get; set; } = HostApplicationServices.WorkingDatabase?.Textstyle ?? ObjectId.Null;
        public bool BackgroundFill { get; set; }
        public double BackgroundScaleFactor { get; set; } = 1.5;
        public override Extents3d GeomExtents
        {
            get
            {
                string[] lines = (Contents ?? "").Split(new[] { "\\P", "\n" }, StringSplitOptions.None);
                // The box is estimated from character counts and a line pitch of 5/3 of the text
                // height, whereas the ZWCAD API lays the text out with its font and wraps it at
                // Width.
                double w = Width > 0 ? Width : 0.7 * TextHeight * Math.Max(1, lines.Max(l => l.Length)), h = TextHeight * (1 + (lines.Length - 1) * 5 / 3.0);
                int a = (int)Attachment - 1;
                return Box(Location, Rotation, -w * (a % 3) / 2, -h + h * (a / 3) / 2, w, h);
            }
        }
        public override void TransformBy(Matrix3d m)
        {
            Location = m * Location;
            Rotation = Rot(m, Rotation, out double k);
            TextHeight *= k;
            Width *= k;
        }
    }

    /// <summary>An insert of a block definition, with its attributes.</summary>
    public class BlockReference : Entity
    {
        public BlockReference(Point3d position, ObjectId blockTableRecord)
        {
            Position = position;
            BlockTableRecord = blockTableRecord;
            AttributeCollection = new AttributeCollection(this);
        }
        public Point3d Position { get; set; }
        public ObjectId BlockTableRecord { get; set; }
        public Scale3d ScaleFactors { get; set; } = new Scale3d(1);
        public double Rotation { get; set; }
        /// <summary>
        /// Fixed at 1 in this stub; in the ZWCAD API it follows the insertion units of the block
        /// and the drawing.
        /// </summary>
        public double UnitFactor => 1.0;
        public string Name => (BlockTableRecord.O as DatabaseServices.BlockTableRecord)?.Name;
        public AttributeCollection AttributeCollection { get; private set; }

        /// <summary>Maps block-definition coordinates to the drawing: base point to Position, scaled, rotated.</summary>
        public Matrix3d BlockTransform
        {
            get
            {
                double c = Math.Cos(Rotation), s = Math.Sin(Rotation);
                Scale3d f = ScaleFactors;
                Matrix3d m = new Matrix3d(new[] { f.X * c, -f.Y * s, 0, 0, f.X * s, f.Y * c, 0, 0, 0, 0, f.Z, 0, 0, 0, 0, 1 });
                Point3d o = (BlockTableRecord.O as DatabaseServices.BlockTableRecord)?.Origin ?? Point3d.Origin;
                return Matrix3d.Displacement(Position - m * o) * m;
            }
        }

        public override Extents3d GeomExtents
        {
            get
            {
                List<Point3d> pts = new List<Point3d> { Position };
                Matrix3d t = BlockTransform;
                if (BlockTableRecord.O is DatabaseServices.BlockTableRecord b)
                    foreach (ObjectId id in b)
                        if (!(id.O is AttributeDefinition)) Corners(pts, id, t);
                foreach (ObjectId id in AttributeCollection) Corners(pts, id, Matrix3d.Identity);
                return Ext(pts);
            }
        }

        static void Corners(List<Point3d> pts, ObjectId id, Matrix3d t)
        {
            Extents3d e;
            try { e = ((Entity)id.O).GeomExtents; } catch (Exception) { return; }
            for (int i = 0; i < 8; i++)
                pts.Add(t * new Point3d((i & 1) == 0 ? e.MinPoint.X : e.MaxPoint.X, (i & 2) == 0 ? e.MinPoint.Y : e.MaxPoint.Y, (i & 4) == 0 ? e.MinPoint.Z : e.MaxPoint.Z));
        }

        public override void TransformBy(Matrix3d m)
        {
            Rot(m, Rotation + Math.PI / 2, out double ky);
            Rotation = Rot(m, Rotation, out double kx);
            Position = m * Position;
            ScaleFactors = new Scale3d(ScaleFactors.X * kx, ScaleFactors.Y * ky, ScaleFactors.Z * Vector3d.ZAxis.TransformBy(m).Length);
            foreach (ObjectId id in AttributeCollection) ((Entity)id.O).TransformBy(m);
        }

        internal override void CopyParts() => AttributeCollection = new AttributeCollection(this);
    }

    /// <summary>The attribute references of a block reference.</summary>
    public class AttributeCollection : IEnumerable
    {
        readonly BlockReference owner;
        readonly List<ObjectId> ids = new List<ObjectId>();
        internal AttributeCollection(BlockReference owner) { this.owner = owner; }
        public ObjectId AppendAttribute(AttributeReference attribute)
        {
            Database db = owner.Database ?? throw new Exception(ErrorStatus.NoDatabase);
            ObjectId id = db.Add(attribute, owner.ObjectId);
            ids.Add(id);
            return id;
        }
        public IEnumerator GetEnumerator() => ids.Where(i => !i.IsErased).ToList().GetEnumerator();
    }

    public class Row { public double Height { get; set; } = 1; }
    public class Column { public double Width { get; set; } = 1; }
    public class Cell
    {
        public string TextString { get; set; } = "";
        public double? TextHeight { get; set; }
    }
    public class RowsCollection : Collection<Row> { }
    public class ColumnsCollection : Collection<Column> { }
    public class CellRange
    {
        readonly Table t;
        internal CellRange(Table t) { this.t = t; }
        public Cell this[int row, int column] => t.cells[row, column];
    }

    /// <summary>A table of text cells; Position is its top-left corner.</summary>
    public class Table : BlockReference
    {
        internal Cell[,] cells = new Cell[0, 0];
        public Table() : base(Point3d.Origin, ObjectId.Null) { }
        public RowsCollection Rows { get; } = new RowsCollection();
        public ColumnsCollection Columns { get; } = new ColumnsCollection();
        public CellRange Cells => new CellRange(this);

        /// <summary>Empty rows and columns; the cells are made anew.</summary>
        public void SetSize(int numRows, int numColumns)
        {
            Rows.Clear(); Columns.Clear();
            for (int i = 0; i < numRows; i++) Rows.Add(new Row());
            for (int i = 0; i < numColumns; i++) Columns.Add(new Column());
            cells = new Cell[numRows, numColumns];
            for (int i = 0; i < cells.Length; i++) cells[i / numColumns, i % numColumns] = new Cell();
        }

        /// <summary>Rows go down from Position, columns to the right, both turned by the rotation.</summary>
        public override Extents3d GeomExtents =>
            Box(Position, Rotation, 0, -Rows.Sum(r => r.Height) * ScaleFactors.Y, Columns.Sum(c => c.Width) * ScaleFactors.X, Rows.Sum(r => r.Height) * ScaleFactors.Y);
    }

    public abstract class Dimension : Entity
    {
        public string DimensionText { get; set; } = "";
        public ObjectId DimensionStyle { get; set; }
    }

    /// <summary>A dimension parallel to the line between its two extension-line points.</summary>
    public class AlignedDimension : Dimension
    {
        public AlignedDimension(Point3d xLine1Point, Point3d xLine2Point, Point3d dimLinePoint, string dimText, ObjectId dimStyle)
        {
            XLine1Point = xLine1Point; XLine2Point = xLine2Point; DimLinePoint = dimLinePoint; DimensionText = dimText; DimensionStyle = dimStyle;
        }
        public Point3d XLine1Point { get; set; }
        public Point3d XLine2Point { get; set; }
        public Point3d DimLinePoint { get; set; }
        public override Extents3d GeomExtents
        {
            get
            {
                Vector3d d = XLine2Point - XLine1Point, w = DimLinePoint - XLine1Point;
                Vector3d off = d.Length == 0 ? w : w - d.GetNormal() * w.DotProduct(d.GetNormal());
                return Ext(new[] { XLine1Point, XLine2Point, DimLinePoint, XLine1Point + off, XLine2Point + off });
            }
        }
        public override void TransformBy(Matrix3d m)
        {
            XLine1Point = m * XLine1Point; XLine2Point = m * XLine2Point; DimLinePoint = m * DimLinePoint;
        }
    }

    /// <summary>An image file referenced by raster images; Load reads its pixel size.</summary>
    public class RasterImageDef : DBObject
    {
        const string Dict = "ACAD_IMAGE_DICT";
        public string SourceFileName { get; set; }
        /// <summary>
        /// Always the same as SourceFileName here, whereas the ZWCAD API gives the path at which
        /// the file was actually found, which can differ.
        /// </summary>
        public string ActiveFileName => SourceFileName;
        public Vector2d Size { get; private set; }
        public void Load()
        {
            if (!File.Exists(SourceFileName)) throw new Exception(ErrorStatus.FileNotFound);
            using (Stream file = File.OpenRead(SourceFileName)) using (System.Drawing.Image im = System.Drawing.Image.FromStream(file)) Size = new Vector2d(im.Width, im.Height);
        }
        /// <summary>
        /// Does nothing in this stub, whereas the ZWCAD API releases the loaded image data.
        /// </summary>
        public void Unload(bool modifyDatabase) { }
        public static ObjectId GetImageDictionary(Database database)
        {
            DBDictionary nod = (DBDictionary)database.NamedObjectsDictionaryId.O;
            return nod.Contains(Dict) ? nod.GetAt(Dict) : ObjectId.Null;
        }
        public static ObjectId CreateImageDictionary(Database database)
        {
            ObjectId id = GetImageDictionary(database);
            return id.IsNull ? ((DBDictionary)database.NamedObjectsDictionaryId.O).SetAt(Dict, new DBDictionary()) : id;
        }
    }

    /// <summary>An image placed by its lower-left corner and width and height vectors.</summary>
    public class RasterImage : Entity
    {
        public ObjectId ImageDefId { get; set; }
        public CoordinateSystem3d Orientation { get; set; } = new CoordinateSystem3d(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis);
        public bool IsClipped { get; set; }
        /// <summary>The clip outline in pixels, kept as given; it shows while IsClipped.</summary>
        internal Point2d[] ClipBoundary { get; private set; }
        /// <summary>
        /// The boundary type is ignored in this stub, whereas the ZWCAD API uses it to read the
        /// points either as a rectangle or as a polygon.
        /// </summary>
        public void SetClipBoundary(ClipBoundaryType type, Point2dCollection points) => ClipBoundary = points.ToArray();

        /// <summary>Pixel (0,0) is the image's upper-left corner, y grows downwards.</summary>
        public Matrix3d PixelToModelTransform
        {
            get
            {
                CoordinateSystem3d o = Orientation;
                Vector2d s = ImageDefId.O is RasterImageDef d && d.Size.X > 0 ? d.Size : new Vector2d(o.Xaxis.Length, o.Yaxis.Length);
                Vector3d u = o.Xaxis / s.X, v = -o.Yaxis / s.Y, z = o.Zaxis.GetNormal();
                Point3d t = o.Origin + o.Yaxis;
                return new Matrix3d(new[] { u.X, v.X, z.X, t.X, u.Y, v.Y, z.Y, t.Y, u.Z, v.Z, z.Z, t.Z, 0, 0, 0, 1 });
            }
        }

        public override Extents3d GeomExtents
        {
            get
            {
                CoordinateSystem3d o = Orientation;
                return Ext(new[] { o.Origin, o.Origin + o.Xaxis, o.Origin + o.Yaxis, o.Origin + o.Xaxis + o.Yaxis });
            }
        }
        public override void TransformBy(Matrix3d m) =>
            Orientation = new CoordinateSystem3d(m * Orientation.Origin, Orientation.Xaxis.TransformBy(m), Orientation.Yaxis.TransformBy(m));
    }
}
