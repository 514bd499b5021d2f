/*
 * Reads and extends the text style table of the host's working database. Names opens and commits
 * its own short transaction and builds a new list on each call. GetOrCreate works inside the
 * caller's transaction, so a style it adds exists only once the caller commits.
 */
using System.Collections.Generic;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    /// <summary>
    /// Text styles of the working database.
    /// </summary>
    public static class TextStyles
    {
        public static List<string> Names
        {
            get
            {
                List<string> names = new List<string>();
                using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    SymbolTable table = (SymbolTable)tr.GetObject(HostApplicationServices.WorkingDatabase.TextStyleTableId, OpenMode.ForRead);
                    foreach (ObjectId id in table)
                        names.Add(((SymbolTableRecord)tr.GetObject(id, OpenMode.ForRead)).Name);
                    tr.Commit();
                }
                return names;
            }
        }

        /// <summary>
        /// Id of the named style; the style is added when missing.
        /// </summary>
        public static ObjectId GetOrCreate(string name, Transaction tr)
        {
            // The table comes from the working database, not from tr, so tr must belong to that
            // database.
            SymbolTable table = (SymbolTable)tr.GetObject(HostApplicationServices.WorkingDatabase.TextStyleTableId, OpenMode.ForRead);
            if (table.Has(name))
                return table[name];
            // The table is reopened for write only when the name is missing, so looking up an
            // existing style changes nothing.
            table = (SymbolTable)tr.GetObject(table.ObjectId, OpenMode.ForWrite);
            TextStyleTableRecord style = new TextStyleTableRecord() { Name = name };
            ObjectId id = table.Add(style);
            tr.AddNewlyCreatedDBObject(style, true);
            return id;
        }
    }
}
