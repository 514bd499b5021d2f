/*
 * Static helpers for converting between hex and decimal strings, and for the angle of a segment
 * measured from an X direction in the UCS plane.
 */
namespace Library
{
    using ZwSoft.ZwCAD.Geometry;
    using System.Globalization;

    public class UIMath
    {
        #region Hex & Dec conversions
        /// <summary>
        /// Pads to at least digits hex digits and never truncates: dec 255 with digits 4 gives
        /// 00FF, and with digits 1 gives FF.
        /// </summary>
        public static string DecToHex(int dec, int digits)
        {
            string form = "X" + digits.ToString(); // i.e "X4" for 4digits
            return dec.ToString(form);
        }

        public static long HexToDec(string hexval)
        {
            // Accepts hex digits only, with no 0x prefix; empty or non-hex text throws
            // FormatException.
            return long.Parse(hexval, NumberStyles.HexNumber);
        }
        #endregion

        #region Trignometrical calculations
        public static double Atan(double y, double x)
        {
            if (x > 0.0)
            {
                return System.Math.Atan(y / x);
            }
            if (x < 0.0)
            {
                // For x < 0 the result is shifted by −π: y = −1, x = −1 gives π/4 − π = −3π/4.
                return System.Math.Atan(y / x) - System.Math.PI;
            }
            if (y > 0.0)
            {
                return System.Math.PI / 2.0;
            }
            if (y < 0.0)
            {
                return -System.Math.PI / 2.0;
            }
            return 0;
        }

        public static double ComputeAngle(Point3d startPoint, Point3d endPoint, Vector3d xdir, Matrix3d ucs)
        {
            Vector3d v = new Vector3d((endPoint.X - startPoint.X) / 2.0, (endPoint.Y - startPoint.Y) / 2.0, (endPoint.Z - startPoint.Z) / 2.0);
            double angCos = v.DotProduct(xdir);
            Vector3d normal = Vector3d.ZAxis;
            normal = normal.TransformBy(ucs);
            // The cosine part is v·xdir and the sine part is v projected on UCS Z × xdir. Halving
            // v scales both alike, so the angle matches the full start-to-end vector.
            return UIMath.Atan(v.DotProduct(normal.CrossProduct(xdir)), angCos);
        }
        #endregion

    }//UIMath
}// namespace
