/*
 * The caller owns the transaction and commits it; on each call the current space record is opened
 * for write in that same transaction.
 */
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    public static class ZWDrawer
    {
        /// <summary>
        /// Appends the entity to the current space.
        /// </summary>
        public static ObjectId Add(Entity entity, Transaction tr)
        {
            BlockTableRecord space = (BlockTableRecord)tr.GetObject(HostApplicationServices.WorkingDatabase.CurrentSpaceId, OpenMode.ForWrite);
            ObjectId id = space.AppendEntity(entity);
            tr.AddNewlyCreatedDBObject(entity, true);
            return id;
        }
    }
}
