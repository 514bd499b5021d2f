using System;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGIS
{
    /// <summary>
    /// Sets one field of the items' data to a new value.
    /// </summary>
    public class ShpEntity_Modificator
    {
        private ObjectIdCollection items;
        private string tag;
        private string newValue;

        public ShpEntity_Modificator(ObjectIdCollection items, string tag, string newValue)
        {
            this.items = items;
            this.tag = tag;
            this.newValue = newValue;
        }

        /// <summary>
        /// Items without the field are skipped. The text is converted to the type of the old value;
        /// when it does not convert, nothing is changed and InvalidInput is returned.
        /// </summary>
        public ErrorStatus Evaluate()
        {
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in items)
                {
                    ShpEntity e = ShpEntityFactory.Create(id, tr);
                    if (e == null || e.Data == null || !e.Data.ContainsKey(tag))
                        continue;

                    object old = e.Data[tag];
                    try
                    {
                        e.Data[tag] = old is DBNull || old is string ? newValue : Convert.ChangeType(newValue, old.GetType());
                    }
                    catch (FormatException) { return ErrorStatus.InvalidInput; }

                    new ShpDataAppender(id, tr).Save(e.Tablename, e.Data);
                }
                tr.Commit();
            }
            return ErrorStatus.OK;
        }
    }
}
