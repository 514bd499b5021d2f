using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWLibrary;

namespace ZWGIS
{
    /// <summary>
    /// Reads the items with data as a feature collection and prints one line per feature: its
    /// table, then name=value pairs.
    /// </summary>
    public class GML_FeatureCollection_Reader
    {
        public GML_FeatureCollection_Reader(ObjectIdCollection items, Transaction tr)
        {
            foreach (ShpEntity e in ShpEntities.Create(items, tr))
            {
                ZWPrinter.NewLine();
                ZWPrinter.Print(e.Tablename + ": " + string.Join("; ", e.Data.Select(kv => kv.Key + "=" + kv.Value)));
            }
        }
    }
}
