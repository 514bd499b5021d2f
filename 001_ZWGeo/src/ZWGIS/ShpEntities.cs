using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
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
        /// One row per entity, one column per field name; a column takes the type that its values
        /// that are not null share, holds whole and real numbers as real numbers, and holds them
        /// as text when they differ otherwise or all are null.
        /// </summary>
        public DataTable Table
        {
            get
            {
                DataTable t = new DataTable();
                t.Columns.Add(IdColumn, typeof(ObjectId)).ColumnMapping = MappingType.Hidden;
                Dictionary<string, Type> types = new Dictionary<string, Type>();
                foreach (ShpEntity e in this)
                    foreach (KeyValuePair<string, object> kv in e.Data)
                    {
                        if (!t.Columns.Contains(kv.Key))
                            t.Columns.Add(kv.Key, typeof(string));
                        if (!(kv.Value is DBNull))
                            types[kv.Key] = !types.ContainsKey(kv.Key) || types[kv.Key] == kv.Value.GetType() ? kv.Value.GetType()
                                : IsNumber(types[kv.Key]) && IsNumber(kv.Value.GetType()) ? typeof(double) : typeof(string);
                    }
                foreach (KeyValuePair<string, Type> kv in types)
                    t.Columns[kv.Key].DataType = kv.Value;

                foreach (ShpEntity e in this)
                {
                    DataRow r = t.NewRow();
                    r[IdColumn] = e.Id;
                    foreach (KeyValuePair<string, object> kv in e.Data)
                        r[kv.Key] = t.Columns[kv.Key].DataType == typeof(string) && !(kv.Value is DBNull) ? Convert.ToString(kv.Value, CultureInfo.InvariantCulture) : kv.Value;
                    t.Rows.Add(r);
                }
                return t;
            }
        }

        private static bool IsNumber(Type t)
        {
            return t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(double) || t == typeof(float) || t == typeof(decimal);
        }
    }
}
