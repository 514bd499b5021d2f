using System;
using System.Collections.Generic;
using System.Data;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Entities that carry data.
    /// </summary>
    public class ShpEntities : List<ShpEntity>
    {
        /// <summary>
        /// Hidden column with each row's entity id; longer than a shapefile field name, so it
        /// cannot clash with one.
        /// </summary>
        internal const string IdColumn = "ZWGIS_ObjectId";

        /// <summary>
        /// Ids that are not GIS entities or have no data are left out.
        /// </summary>
        public static List<ShpEntity> Create(ObjectIdCollection ids, Transaction tr)
        {
            ShpEntities result = new ShpEntities();
            foreach (ObjectId id in ids)
            {
                ShpEntity e = ShpEntityFactory.Create(id, tr);
                if (e != null && e.Data != null)
                    result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// One row per entity, one column per field name; a column takes the type of its first
        /// value that is not null (string when all are null).
        /// </summary>
        public DataTable Table
        {
            get
            {
                DataTable t = new DataTable();
                t.Columns.Add(IdColumn, typeof(ObjectId)).ColumnMapping = MappingType.Hidden;
                HashSet<string> typed = new HashSet<string>();
                foreach (ShpEntity e in this)
                    foreach (KeyValuePair<string, object> kv in e.Data)
                    {
                        if (!t.Columns.Contains(kv.Key))
                            t.Columns.Add(kv.Key, typeof(string));
                        if (!(kv.Value is DBNull) && typed.Add(kv.Key))
                            t.Columns[kv.Key].DataType = kv.Value.GetType();
                    }

                foreach (ShpEntity e in this)
                {
                    DataRow r = t.NewRow();
                    r[IdColumn] = e.Id;
                    foreach (KeyValuePair<string, object> kv in e.Data)
                        r[kv.Key] = kv.Value;
                    t.Rows.Add(r);
                }
                return t;
            }
        }
    }
}
