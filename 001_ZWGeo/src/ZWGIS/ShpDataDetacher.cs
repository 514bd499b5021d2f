using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGIS
{
    /// <summary>
    /// Removes the data records from entities.
    /// </summary>
    public class ShpDataDetacher
    {
        /// <summary>
        /// NotATable when the drawing holds no data table; entities without a record are skipped.
        /// </summary>
        public ErrorStatus Run(ObjectIdCollection ids, Transaction tr)
        {
            if (new ShpTables().Names.Count == 0)
                return ErrorStatus.NotATable;

            foreach (ObjectId id in ids)
            {
                ObjectId dictId = tr.GetObject(id, OpenMode.ForRead).ExtensionDictionary;
                if (dictId.IsNull)
                    continue;

                DBDictionary d = (DBDictionary)tr.GetObject(dictId, OpenMode.ForWrite);
                if (d.Contains(ShpEntity.Key))
                    tr.GetObject(d.Remove(ShpEntity.Key), OpenMode.ForWrite).Erase();
            }
            return ErrorStatus.OK;
        }
    }
}
