/*
 * Reads the model space record id of the working database in a transaction that only reads, then
 * commits it.
 */
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    /// <summary>
    /// Block table of the working database.
    /// </summary>
    public class Blocks
    {
        public ObjectId ModelSpace()
        {
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable table = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                // The block table indexer finds the record by its name.
                ObjectId id = table[BlockTableRecord.ModelSpace];
                tr.Commit();
                return id;
            }
        }
    }
}
