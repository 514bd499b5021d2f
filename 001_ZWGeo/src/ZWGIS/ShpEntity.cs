using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// An entity with its attribute record, kept in the Xrecord "ZWGIS_DATA" of the entity's
    /// extension dictionary: the table name, then each field name (Text) followed by its value
    /// (Real, Int32 or XTextString; no value for a null).
    /// </summary>
    public class ShpEntity
    {
        internal const string Key = "ZWGIS_DATA";

        internal ShpEntity(ObjectId id, ResultBuffer rb)
        {
            Id = id;
            if (rb == null)
                return;

            TypedValue[] v = rb.AsArray();
            Tablename = (string)v[0].Value;
            Data = new Dictionary<string, object>();
            string key = null;
            for (int i = 1; i < v.Length; i++)
            {
                if (v[i].TypeCode == (int)DxfCode.Text)
                    Data[key = (string)v[i].Value] = DBNull.Value;
                else
                    Data[key] = v[i].Value;
            }
        }

        public ObjectId Id { get; }

        /// <summary>
        /// Null when the entity has no data.
        /// </summary>
        public string Tablename { get; }

        /// <summary>
        /// Values by field name, in stored order; null when the entity has no data.
        /// </summary>
        public Dictionary<string, object> Data { get; }

        public List<string> Attributes { get { return Data == null ? new List<string>() : Data.Keys.ToList(); } }

        internal static ResultBuffer ToBuffer(string tableName, Dictionary<string, object> data)
        {
            ResultBuffer rb = new ResultBuffer();
            rb.Add(new TypedValue((int)DxfCode.Text, tableName));
            foreach (KeyValuePair<string, object> kv in data)
            {
                object v = kv.Value;
                rb.Add(new TypedValue((int)DxfCode.Text, kv.Key));
                if (v is double || v is float || v is decimal)
                    rb.Add(new TypedValue((int)DxfCode.Real, Convert.ToDouble(v)));
                else if (v is int || v is short || v is byte)
                    rb.Add(new TypedValue((int)DxfCode.Int32, Convert.ToInt32(v)));
                else if (v != null && !(v is DBNull))
                    rb.Add(new TypedValue((int)DxfCode.XTextString, Convert.ToString(v, CultureInfo.InvariantCulture)));
            }
            return rb;
        }
    }
}
