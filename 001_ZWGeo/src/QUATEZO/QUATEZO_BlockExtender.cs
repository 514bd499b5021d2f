/*
 * Extension methods that reposition block references and write their attribute values. Each
 * coordinate setter builds a displacement along one axis equal to the target minus the current
 * position, so only that coordinate changes. The two Move overloads shift by a vector or to a
 * point, print any exception through ZWPrinter and return AmbiguousOutput instead of throwing.
 * SetAttribute works inside a transaction the caller has already opened and uses it to open each
 * attribute for write.
 */
using System;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using Exception = System.Exception;

namespace QUATEZO
{
    public static class QUATEZO_BlockExtender
    {
        /// <summary>
        /// Example: Position.X = 10 and val = 25 give a +15 shift along X, while Y and Z keep their
        /// values.
        /// </summary>
        public static void SetX(this BlockReference block, double val)
        {
            Matrix3d matrix =
                       Matrix3d.Displacement(Vector3d.XAxis *
                       (val - block.Position.X));
            block.TransformBy(matrix);
        }
        public static void SetY(this BlockReference block, double val)
        {
            Matrix3d matrix =
                       Matrix3d.Displacement(Vector3d.YAxis *
                       (val - block.Position.Y));
            block.TransformBy(matrix);
        }
        public static void SetZ(this BlockReference block, double val)
        {
            Matrix3d matrix =
                       Matrix3d.Displacement(Vector3d.ZAxis *
                       (val - block.Position.Z));
            block.TransformBy(matrix);
        }
        public static void SetAttribute(this BlockReference block, string parameter, string val, ZwSoft.ZwCAD.DatabaseServices.Transaction trans)
        {
            // Every attribute is opened for write, even those whose tag does not match, and each
            // matching tag is set rather than only the first. Tags are compared with
            // string.Equals, so the match is ordinal and case-sensitive.
            foreach (ObjectId id in block.AttributeCollection)
            {
                ZwSoft.ZwCAD.DatabaseServices.Entity subEnt = (ZwSoft.ZwCAD.DatabaseServices.Entity)trans.GetObject(id, ZwSoft.ZwCAD.DatabaseServices.OpenMode.ForWrite);

                if (subEnt != null)
                {
                    AttributeReference attref;
                    attref = (AttributeReference)subEnt;
                    if (attref.Tag.Equals(parameter))
                    {
                        attref.TextString = val;
                    }
                }
            }
        }
        /// <summary>
        /// Relative move by v; failures come back as a status value rather than as an exception.
        /// </summary>
        public static ErrorStatus Move(this BlockReference block, Vector3d v)
        {
            try
            {
                Matrix3d matrix = Matrix3d.Displacement(v);
                block.TransformBy(matrix);

            }
            catch (Exception ex)
            {
                ZWLibrary.ZWPrinter.Print(ex);
                return ErrorStatus.AmbiguousOutput;
            }
            return ErrorStatus.OK;
        }
        public static ErrorStatus Move(this BlockReference block, Point3d px)
        {
            try
            {
                // px minus Position is the offset that puts the insertion point at px; for
                // example, Position (1,2,0) and px (4,6,0) give a displacement of (3,4,0).
                Matrix3d matrix = Matrix3d.Displacement(px - block.Position);
                block.TransformBy(matrix);

            }
            catch (Exception ex)
            {
                ZWLibrary.ZWPrinter.Print(ex);
                return ErrorStatus.AmbiguousOutput;
            }
            return ErrorStatus.OK;
        }
    }

}
