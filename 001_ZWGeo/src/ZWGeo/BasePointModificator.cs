/*
 * Moves a block definition's base point to a picked point without moving anything shown in the
 * drawing. Evaluate opens the chosen reference and its definition in one transaction. It shifts
 * every entity of the definition by an offset in block units, then shifts each reference of that
 * definition the opposite way in world units, so the two moves cancel out. The offset comes from
 * the distance between the insertion point and the picked point, divided by the reference's X or Y
 * scale, and from the angle between the points less the reference's rotation. Reference and
 * NewOrigin must be set before Evaluate runs.
 */
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGeo
{
    class BasePointModificator
    {
        private ObjectId _refId;
        private Point3d _newOrigin;
        
        /// <summary>
        /// Insertion point of the reference opened in Evaluate; reading it before Evaluate assigns
        /// _reference throws, since _reference is still null.
        /// </summary>
        private Point3d Position
        {
            get
            {
                return _reference.Position;
            }
        }

        public Point3d NewOrigin
        {
            get { return _newOrigin; }
            set { _newOrigin = value; }
        }
        internal ObjectId Reference
        {
            get { return _refId; }
            set { _refId = value; }
        }

        /// <summary>
        /// Evaluate does nothing when this returns false, for example when no valid reference id
        /// has been set.
        /// </summary>
        private bool IsInitialized()
        {
            if (!_refId.IsValid)
                return false;

            if (NewOrigin == null)
                return false;

            return true;
        }

        /// <summary>
        /// Opens the reference for read and its definition for write, then moves the contents and
        /// the references. The change is committed only if every step succeeds, and errors are
        /// printed, not rethrown.
        /// </summary>
        internal void Evaluate()
        {
            try
            {
                if (!IsInitialized())
                    return;

                ZwSoft.ZwCAD.ApplicationServices.Document doc = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                using (doc.LockDocument())
                {
                    using (Transaction tr = doc.TransactionManager.StartTransaction())
                    {
                        try
                        {
                            _reference = tr.GetObject(_refId, OpenMode.ForRead) as BlockReference;
                            if (null == _reference)
                                throw new System.Exception(ErrorStatus.WrongObjectType.ToString());
                            // The move is planar, so the picked point is taken at the insertion
                            // point's Z.
                            NewOrigin = new Point3d(NewOrigin.X, NewOrigin.Y, Position.Z);

                            // A pick within 1e-6 of the insertion point means there is nothing to
                            // move, so nothing is written.
                            if (Position.DistanceTo(NewOrigin) < 1e-6)
                            {
                                tr.Dispose();
                                return;
                            }
                            
                            // Opened for write because transformEntities changes the definition's
                            // entities in place.
                            _def = tr.GetObject(_reference.BlockTableRecord, OpenMode.ForWrite) as BlockTableRecord;
                            if (null == _def)
                                throw new System.Exception(ErrorStatus.WrongObjectType.ToString());

                            transformEntities(tr);

                            // The offset in block units: the opposite of the contents' move, so
                            // rotation and scale are already taken out of it.
                            Vector3d blockOffset = new Vector3d(-X, -Y, 0);

                            moveReferences(tr, blockOffset);
                            
                        }
                        catch (System.Exception ex)
                        {
                            // Nothing is committed, so contents already moved go back with the
                            // transaction.
                            ZWPrinter.Print(ex);
                            return;
                        }
                        tr.Commit();
                    }
                }
            }
            catch (System.Exception ex)
            {
                ZWPrinter.Print(ex);
            }

        }
        
        /// <summary>
        /// Set in Evaluate and read by the helpers and properties below, so they hold meaningful
        /// values only during that transaction.
        /// </summary>
        private BlockTableRecord _def;
        private BlockReference _reference;

        /// <summary>
        /// Applies entMatrix to every entity of the definition, opening each one for write in the
        /// given transaction.
        /// </summary>
        protected virtual void transformEntities(Transaction tr)
        {
            //transformacja
            Matrix3d m3d = entMatrix;
            BlockTableRecordEnumerator etor = _def.GetEnumerator();
            while (etor.MoveNext())
            {
                ObjectId id = etor.Current;
                Entity ent = tr.GetObject(id, OpenMode.ForWrite, false, false) as Entity;

                ent.TransformBy(m3d);
            }
            etor.Dispose();
            
        }
        
        /// <summary>
        /// Shifts each reference of the definition by the block-unit offset taken through that
        /// reference's own rotation and scale, then moves its attributes back so they keep their place.
        /// </summary>
        private void moveReferences(Transaction tr, Vector3d transVector)
        {
            ObjectIdCollection idc = _def.GetBlockReferenceIds(true, true);

            foreach (ObjectId id in idc)
            {
                BlockReference br = tr.GetObject(id, OpenMode.ForWrite) as BlockReference;
                if (null == br)
                    continue;

                ObjectId defId = br.BlockTableRecord;
                // Only references whose definition is this one are shifted.
                if (defId.Equals(_def.ObjectId))
                {
                    // Transforming a vector applies the reference's rotation and scale but no
                    // translation. Example: offset (-10, 0, 0) through a reference rotated 90
                    // degrees at scale 2 becomes (0, -20, 0).
                    Matrix3d displacement =  Matrix3d.Displacement(transVector.TransformBy(br.BlockTransform));
                    br.TransformBy(displacement);
                    foreach (ObjectId attributeId in br.AttributeCollection)
                    {
                        AttributeReference ar = tr.GetObject(attributeId, OpenMode.ForWrite) as AttributeReference;
                        ar.TransformBy(displacement.Inverse());
                    }
                }
            }
        }

        /// <summary>
        /// Shift applied to the definition's contents, in block units.
        /// </summary>
        private Matrix3d entMatrix
        {
            get
            {
                return Matrix3d.Displacement(new Vector3d(X , Y , 0));
            }
        }

        /// <summary>
        /// Block-unit X of the offset. Example: X scale 2, points 10 units apart and Alfa - Beta =
        /// 0 give L = 5 and X = 5 * cos 0 = 5.
        /// </summary>
        protected double X
        {
            get
            {
                return L * System.Math.Cos(Alfa - Beta);
            }
        }

        /// <summary>
        /// Block-unit Y of the offset; it uses Ly, so the Y scale is divided out separately from
        /// the X scale.
        /// </summary>
        protected double Y
        {
            get
            {
                return Ly * System.Math.Sin(Alfa - Beta);
            }
        }

        /// <summary>
        /// World distance between the picked point and the insertion point, turned into block units
        /// by dividing by the X scale.
        /// </summary>
        protected double L
        {
            get
            {
                return NewOrigin.DistanceTo(Position) * (1.0 / (_reference.ScaleFactors.X));
            }
        }

        protected double Ly
        {
            get
            {
                return NewOrigin.DistanceTo(Position) * (1.0 / (_reference.ScaleFactors.Y));
            }
        }

        private double unitsFactor
        {
            get
            {
                return _reference.UnitFactor;
            }
        }

        /// <summary>
        /// Angle of the line between the two points against the X axis; subtracting Beta expresses
        /// it in the block's own axes.
        /// </summary>
        protected double Alfa
        {
            get
            {
                return AngleCalculator.AngleOXInRadians(NewOrigin, Position);
            }
        }

        /// <summary>
        /// The reference's rotation, in radians.
        /// </summary>
        protected double Beta
        {
            get
            {
                return _reference.Rotation;
            }
        }
        
    }
}
