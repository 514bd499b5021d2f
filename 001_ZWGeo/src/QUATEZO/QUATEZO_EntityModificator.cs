/*
 * Edits one drawing entity named by a handle string from a grid record. The constructor accepts
 * either a plain handle or a handle and a vertex number joined by
 * QUATEZO_Grid.COLUMN_ID_SEPARATOR, and stores the ObjectId and the vertex index. Modify opens the
 * entity for write inside a document lock and a transaction. Depending on the entity type and the
 * parameter, it then moves a block reference, sets a block attribute, moves a point or moves a
 * polyline vertex. Coordinates are parsed with QUATEZO_CoordinatesFormat.
 */
using System;
using System.Linq;

using ZWLibrary;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD;
using AcadAp = ZwSoft.ZwCAD.ApplicationServices.Application;


using ZWGIS;

using ZW_Globals;
using RuntimeException = ZwSoft.ZwCAD.Runtime.Exception;

namespace QUATEZO
{
	/// <summary>
	/// Object that modify entity
	/// </summary>
	public class QUATEZO_EntityModificator
	{
		/// <summary>
		/// These are captured from the document active when this object is built, and Modify works
		/// on them even if another document becomes active later.
		/// </summary>
		private Document doc = AcadAp.DocumentManager.MdiActiveDocument;
		private Database db = AcadAp.DocumentManager.MdiActiveDocument.Database;
		private Editor ed = AcadAp.DocumentManager.MdiActiveDocument.Editor;

        private ObjectId _id;
        /// <summary>
        /// Stays 0 unless the handle string carries a vertex part.
        /// </summary>
        private int pointNr;

        private static IZWLogger log = new Gis_Debug_Logger();

        public ObjectId Id { get { return _id; } }

        public QUATEZO_EntityModificator(String EntityHandle)
		{
            // Do it for a polyline
            if (initByHandle(EntityHandle))
                return;

            // Do it for a polyline's point
            string[] delimiters = { QUATEZO_Grid.COLUMN_ID_SEPARATOR };
            // For example, "ABC", the separator and "4" split into ["ABC", "4"], which gives the
            // id from ABC and vertex 4.
            string[] handles = EntityHandle.Split(delimiters, StringSplitOptions.None);

            if (handles.Length < 1) throw new RuntimeException(ErrorStatus.InvalidInput);
            
            // Do it for a polyline ID from record of QUATEZO object separated by separator
            if (initByHandle(handles[0])) {
                if (handles.Length < 2) throw new RuntimeException(ErrorStatus.InvalidInput);
                // Convert.ToInt32 throws FormatException if the vertex part is not a number.
                pointNr = Convert.ToInt32(handles[1]);
                return;
            }
		}

        private bool initByHandle(string handle)
        {
            ZWLibrary.ZWObjectId zwId = new ZWLibrary.ZWObjectId(handle);
            ObjectId id = zwId.Id;
            if (id.IsValid)
            {
                _id = id;
                return true;
            }
            return false;
        }

		/// <summary>
		/// X, Y or Z moves the block, the point or the polyline's vertex; any other parameter is the
		/// tag of the block attribute that gets the value.
		/// </summary>
		public void Modify(string parameter, string val)
		{
			using (doc.LockDocument())
			using (Transaction tr = db.TransactionManager.StartTransaction())
			{
				// The cast throws InvalidCastException if the id refers to an object that is not
				// an Entity.
				Entity ent = (Entity)tr.GetObject(_id, OpenMode.ForWrite);
				// The move check comes before the attribute branch. Otherwise a block's X, Y or Z
				// would be written as an attribute tag.
				if (ent is BlockReference && IsMoveParameter(parameter))
					((BlockReference)ent).Move(RecalculatePosition(((BlockReference)ent).Position, parameter, val));
				else if (ent is BlockReference)
					((BlockReference)ent).SetAttribute(parameter, val, tr);
				else if (ent is DBPoint && IsMoveParameter(parameter))
					((DBPoint)ent).Position = RecalculatePosition(((DBPoint)ent).Position, parameter, val);
				else if (ent is Polyline && IsMoveParameter(parameter))
				{
					Polyline pl = (Polyline)ent;
					// Only the edited coordinate changes. The other two are kept from the current
					// vertex.
					Point3d px = RecalculatePosition(pl.GetPoint3dAt(pointNr), parameter, val);
					pl.SetPointAt(pointNr, new Point2d(px.X, px.Y));
					// Elevation applies to the whole polyline, so editing Z of one vertex shifts
					// every vertex.
					pl.Elevation = px.Z;
				}
				// Entity types with no matching branch are left unchanged, but the transaction
				// still commits.
				tr.Commit();
			}
		}

		private bool IsMoveParameter(string parameter)
		{
			// The comparison is exact and case-sensitive, so "x" counts as an attribute tag.
			if (parameter.Equals("X"))
				return true;
			if (parameter.Equals("Y"))
				return true;
			if (parameter.Equals("Z"))
				return true;

			return false;
		}

		private Point3d RecalculatePosition(Point3d basePoint, string parameter, string val)
		{
			QUATEZO_CoordinatesFormat format = new QUATEZO_CoordinatesFormat();

			if (parameter.Equals("X"))
				return new Point3d(Convert.ToDouble(val, format), basePoint.Y, basePoint.Z);
			if (parameter.Equals("Y"))
				return new Point3d(basePoint.X, Convert.ToDouble(val, format), basePoint.Z);
			if (parameter.Equals("Z"))
				return new Point3d(basePoint.X, basePoint.Y, Convert.ToDouble(val, format));


			// Modify calls this only after IsMoveParameter, so this origin point is the result for
			// any other parameter.
			return new Point3d();
		}


	}
}
