using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// The drawing's attribute tables, read when created from the dictionary "ZWGIS_TABLES" of the
    /// named-objects dictionary: one Xrecord per table, keyed by the table name, holding each
    /// column's name (Text) followed by its type name (XTextString) and, when it has one, its
    /// default value (XTextString, invariant culture).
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
            {
                DataColumn c = t.Columns.Add((string)v[i].Value, Type.GetType((string)v[i + 1].Value) ?? typeof(string));
                if (i + 2 < v.Length && v[i + 2].TypeCode != (int)DxfCode.Text)
                {
                    c.DefaultValue = Convert.ChangeType(v[i + 2].Value, c.DataType, CultureInfo.InvariantCulture);
                    i++;
                }
            }
            return t;
        }

        /// <summary>
        /// Writes the table's columns into the drawing, replacing a table of the same name.
        /// </summary>
        internal static void Save(DataTable table)
        {
            ResultBuffer rb = new ResultBuffer();
            foreach (DataColumn c in table.Columns)
            {
                rb.Add(new TypedValue((int)DxfCode.Text, c.ColumnName));
                rb.Add(new TypedValue((int)DxfCode.XTextString, c.DataType.FullName));
                if (c.DefaultValue != DBNull.Value)
                    rb.Add(new TypedValue((int)DxfCode.XTextString, Convert.ToString(c.DefaultValue, CultureInfo.InvariantCulture)));
            }
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                DBDictionary nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForWrite);
                if (!nod.Contains(Key))
                {
                    DBDictionary n = new DBDictionary();
                    nod.SetAt(Key, n);
                    tr.AddNewlyCreatedDBObject(n, true);
                }
                DBDictionary d = (DBDictionary)tr.GetObject(nod.GetAt(Key), OpenMode.ForWrite);
                if (d.Contains(table.TableName))
                    ((Xrecord)tr.GetObject(d.GetAt(table.TableName), OpenMode.ForWrite)).Data = rb;
                else
                {
                    Xrecord x = new Xrecord();
                    x.Data = rb;
                    d.SetAt(table.TableName, x);
                    tr.AddNewlyCreatedDBObject(x, true);
                }
                tr.Commit();
            }
        }
    }
}
