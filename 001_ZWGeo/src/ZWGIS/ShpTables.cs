using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// The drawing's attribute tables, read when created from the dictionary "ZWGIS_TABLES" of the
    /// named-objects dictionary: one Xrecord per table, keyed by the table name, holding each
    /// column's name (Text) followed by its type name (XTextString).
    /// </summary>
    public class ShpTables
    {
        internal const string Key = "ZWGIS_TABLES";

        public ShpTables()
        {
            Tables = new List<DataTable>();
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                DBDictionary nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                if (nod.Contains(Key))
                {
                    DBDictionary d = (DBDictionary)tr.GetObject(nod.GetAt(Key), OpenMode.ForRead);
                    foreach (DBDictionaryEntry en in d)
                        Tables.Add(toTable(en.Key, (Xrecord)tr.GetObject(en.Value, OpenMode.ForRead)));
                }
                tr.Commit();
            }
        }

        public List<DataTable> Tables { get; }

        public List<string> Names { get { return Tables.Select(t => t.TableName).ToList(); } }

        /// <summary>
        /// Null when the drawing has no table of that name.
        /// </summary>
        public DataTable Get(string tableName)
        {
            return Tables.Find(t => t.TableName == tableName);
        }

        private static DataTable toTable(string name, Xrecord x)
        {
            DataTable t = new DataTable(name);
            TypedValue[] v = x.Data.AsArray();
            for (int i = 0; i + 1 < v.Length; i += 2)
                t.Columns.Add((string)v[i].Value, Type.GetType((string)v[i + 1].Value) ?? typeof(string));
            return t;
        }
    }
}
