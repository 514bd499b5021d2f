/*
 * AppendData pairs each column name with the value at the same index and passes the dictionary to
 * Save. Save writes it into the Xrecord under ShpEntity.Key in the entity's extension dictionary,
 * creating the dictionary and the record when they are missing. All objects are opened through the
 * transaction given to the constructor, which the caller must commit.
 */
using System.Collections.Generic;
using System.Data;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Writes a data record onto one entity, replacing any record it had.
    /// </summary>
    public class ShpDataAppender
    {
        private ObjectId id;
        private Transaction tr;

        public ShpDataAppender(ObjectId id, Transaction tr)
        {
            this.id = id;
            this.tr = tr;
        }

        /// <summary>
        /// Values are taken in the order of the columns.
        /// </summary>
        public void AppendData(string tableName, DataColumnCollection columns, object[] values)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            // Values needs at least as many items as there are columns; any extra values are
            // ignored.
            for (int i = 0; i < columns.Count; i++)
                data[columns[i].ColumnName] = values[i];
            Save(tableName, data);
        }

        internal void Save(string tableName, Dictionary<string, object> data)
        {
            Entity e = (Entity)tr.GetObject(id, OpenMode.ForWrite);
            if (e.ExtensionDictionary.IsNull)
                e.CreateExtensionDictionary();

            DBDictionary d = (DBDictionary)tr.GetObject(e.ExtensionDictionary, OpenMode.ForWrite);
            ResultBuffer rb = ShpEntity.ToBuffer(tableName, data);
            // An existing record has its whole Data replaced, so any field that is not in data is
            // dropped.
            if (d.Contains(ShpEntity.Key))
            {
                ((Xrecord)tr.GetObject(d.GetAt(ShpEntity.Key), OpenMode.ForWrite)).Data = rb;
                return;
            }
            // A new Xrecord is stored under the key and registered with the transaction.
            Xrecord x = new Xrecord();
            x.Data = rb;
            d.SetAt(ShpEntity.Key, x);
            tr.AddNewlyCreatedDBObject(x, true);
        }
    }
}
