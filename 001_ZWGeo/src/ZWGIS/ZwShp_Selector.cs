using System.Data;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Picks entities from a ShpEntities table by a filter expression.
    /// </summary>
    public class ZwShp_Selector
    {
        private DataTable table;

        public ZwShp_Selector(DataTable table)
        {
            this.table = table;
        }

        /// <summary>
        /// The query uses the DataTable.Select syntax, e.g. "NAZWA = 'Lipowa' AND SZER > 5".
        /// </summary>
        public ObjectIdCollection Select(string query)
        {
            ObjectIdCollection result = new ObjectIdCollection();
            foreach (DataRow r in table.Select(query))
                result.Add((ObjectId)r[ShpEntities.IdColumn]);
            return result;
        }
    }
}
