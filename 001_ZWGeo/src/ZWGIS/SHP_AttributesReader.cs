/*
 * Collects the field names of the items' shapefile data inside its own transaction, dropping
 * repeated names.
 */
using System.Collections.Generic;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Reads the field names of the items' data.
    /// </summary>
    public class SHP_AttributesReader
    {
        private ObjectIdCollection items;

        public SHP_AttributesReader(ObjectIdCollection items)
        {
            this.items = items;
        }

        /// <summary>
        /// Each name once, in first-seen order.
        /// </summary>
        public List<string> Attributes()
        {
            List<string> result = new List<string>();
            // The transaction is opened on the working database, and the items are read through
            // it.
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Contains uses exact, case-sensitive comparison, so "Name" and "NAME" are both
                // kept.
                foreach (ShpEntity e in ShpEntities.Create(items, tr))
                    foreach (string a in e.Attributes)
                        if (!result.Contains(a))
                            result.Add(a);
                tr.Commit();
            }
            return result;
        }
    }
}
