// Stands in for the ZWCAD .NET API (ZwSoft.ZwCAD.Geometry).
using System;
using System.Collections.ObjectModel;
using System.Globalization;

namespace ZwSoft.ZwCAD.Geometry
{
    /// <summary>A 2D point.</summary>
    public struct Point2d
    {
        public Point2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
        public static Point2d Origin => new Point2d(0, 0);
        public double DistanceTo(Point2d p) => (p - this).Length;
        public static Vector2d operator -(Point2d a, Point2d b) => new Vector2d(a.X - b.X, a.Y - b.Y);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0},{1})", X, Y);
    }

    /// <summary>A 3D point.</summary>
    public struct Point3d
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static Point3d Origin => new Point3d(0, 0, 0);
        public double DistanceTo(Point3d p) => (p - this).Length;
        public Point3d TransformBy(Matrix3d m) => m * this;
        /// <summary>Drops Z: the point in the XY plane.</summary>
        public Point2d Convert2d(Plane plane) => new Point2d(X, Y);
        public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        public static Point3d operator -(Point3d p, Vector3d v) => new Point3d(p.X - v.X, p.Y - v.Y, p.Z - v.Z);
        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3d operator *(Matrix3d m, Point3d p)
        {
            double[] a = m.A;
            return new Point3d(a[0] * p.X + a[1] * p.Y + a[2] * p.Z + a[3], a[4] * p.X + a[5] * p.Y + a[6] * p.Z + a[7], a[8] * p.X + a[9] * p.Y + a[10] * p.Z + a[11]);
        }
        /// <summary>
        /// Coordinates are compared exactly, unlike ZWCAD, whose == applies the global tolerance.
        /// </summary>
        public static bool operator ==(Point3d a, Point3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Point3d a, Point3d b) => !(a == b);
        public override bool Equals(object o) => o is Point3d p && p == this;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() * 7 ^ Z.GetHashCode() * 13;
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0},{1},{2})", X, Y, Z);
    }

    /// <summary>A 2D vector.</summary>
    public struct Vector2d
    {
        public Vector2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
        public double Length => Math.Sqrt(X * X + Y * Y);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0},{1})", X, Y);
    }

    /// <summary>A 3D vector.</summary>
    public struct Vector3d
    {
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
        public Vector3d GetNormal() => this / Length;
        public double DotProduct(Vector3d v) => X * v.X + Y * v.Y + Z * v.Z;
        public Vector3d CrossProduct(Vector3d v) => new Vector3d(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);
        public Vector3d TransformBy(Matrix3d m)
        {
            double[] a = m.A;
            return new Vector3d(a[0] * X + a[1] * Y + a[2] * Z, a[4] * X + a[5] * Y + a[6] * Z, a[8] * X + a[9] * Y + a[10] * Z);
        }
        public double GetAngleTo(Vector3d v) => Math.Acos(Math.Max(-1, Math.Min(1, DotProduct(v) / (Length * v.Length))));
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3d operator -(Vector3d v) => new Vector3d(-v.X, -v.Y, -v.Z);
        public static Vector3d operator *(Vector3d v, double f) => new Vector3d(v.X * f, v.Y * f, v.Z * f);
        public static Vector3d operator /(Vector3d v, double f) => new Vector3d(v.X / f, v.Y / f, v.Z / f);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0},{1},{2})", X, Y, Z);
    }

    /// <summary>Scale factors of a block reference.</summary>
    public struct Scale3d
    {
        public Scale3d(double f) : this(f, f, f) { }
        public Scale3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }

    /// <summary>A 4x4 transformation matrix, stored by rows.</summary>
    public struct Matrix3d
    {
        static readonly double[] I = { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
        readonly double[] a;
        internal double[] A => a ?? I;
        public Matrix3d(double[] data) { a = (double[])data.Clone(); }
        public double this[int row, int column] => A[row * 4 + column];
        public static Matrix3d Identity => new Matrix3d(I);
        public static Matrix3d Displacement(Vector3d v) => new Matrix3d(new[] { 1, 0, 0, v.X, 0, 1, 0, v.Y, 0, 0, 1, v.Z, 0, 0, 0, 1 });
        public static Matrix3d operator *(Matrix3d x, Matrix3d y)
        {
            double[] p = x.A, q = y.A, r = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r[i * 4 + j] += p[i * 4 + k] * q[k * 4 + j];
            return new Matrix3d(r);
        }
        public Matrix3d Inverse()
        {
            double[] m = (double[])A.Clone(), r = (double[])I.Clone();
            for (int c = 0; c < 4; c++)
            {
                int p = c;
                for (int i = c + 1; i < 4; i++) if (Math.Abs(m[i * 4 + c]) > Math.Abs(m[p * 4 + c])) p = i;
                if (Math.Abs(m[p * 4 + c]) < 1e-300) throw new ZwSoft.ZwCAD.Runtime.Exception(ZwSoft.ZwCAD.Runtime.ErrorStatus.InvalidInput);
                for (int j = 0; j < 4; j++)
                {
                    double t = m[c * 4 + j]; m[c * 4 + j] = m[p * 4 + j]; m[p * 4 + j] = t;
                    t = r[c * 4 + j]; r[c * 4 + j] = r[p * 4 + j]; r[p * 4 + j] = t;
                }
                double d = m[c * 4 + c];
                for (int j = 0; j < 4; j++) { m[c * 4 + j] /= d; r[c * 4 + j] /= d; }
                for (int i = 0; i < 4; i++)
                {
                    if (i == c) continue;
                    double f = m[i * 4 + c];
                    for (int j = 0; j < 4; j++) { m[i * 4 + j] -= f * m[c * 4 + j]; r[i * 4 + j] -= f * r[c * 4 + j]; }
                }
            }
            return new Matrix3d(r);
        }
    }

    /// <summary>An origin with X, Y and Z axes.</summary>
    public struct CoordinateSystem3d
    {
        public CoordinateSystem3d(Point3d origin, Vector3d xAxis, Vector3d yAxis) { Origin = origin; Xaxis = xAxis; Yaxis = yAxis; }
        public Point3d Origin { get; }
        public Vector3d Xaxis { get; }
        public Vector3d Yaxis { get; }
        public Vector3d Zaxis => Xaxis.CrossProduct(Yaxis);
    }

    /// <summary>The XY plane.</summary>
    public class Plane { }

    /// <summary>A list of 2D points.</summary>
    public class Point2dCollection : Collection<Point2d>
    {
        public Point2dCollection() { }
        public new int Add(Point2d p) { base.Add(p); return Count - 1; }
    }

    /// <summary>A list of 3D points.</summary>
    public class Point3dCollection : Collection<Point3d>
    {
        public Point3dCollection() { }
        public new int Add(Point3d p) { base.Add(p); return Count - 1; }
    }
}
