using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    /// <summary>
    /// Extended data of one registered application on an object.
    /// </summary>
    public static class XData
    {
        public static ResultBuffer Get(ObjectId id, string appName)
        {
            using (Transaction tr = id.Database.TransactionManager.StartTransaction())
            {
                ResultBuffer rb = Get(tr.GetObject(id, OpenMode.ForRead), appName);
                tr.Commit();
                return rb;
            }
        }

        /// <summary>
        /// The application's part, starting with its name; null when it has none.
        /// </summary>
        public static ResultBuffer Get(DBObject obj, string appName)
        {
            return obj.GetXDataForApplication(appName);
        }

        /// <summary>
        /// Writes data, which starts with the application name, registering the name when missing.
        /// </summary>
        public static void Save(ObjectId id, ResultBuffer data, string appName)
        {
            Database db = id.Database;
            using (Application.DocumentManager.MdiActiveDocument.LockDocument())
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                RegAppTable apps = (RegAppTable)tr.GetObject(db.RegAppTableId, OpenMode.ForRead);
                if (!apps.Has(appName))
                {
                    apps = (RegAppTable)tr.GetObject(db.RegAppTableId, OpenMode.ForWrite);
                    RegAppTableRecord app = new RegAppTableRecord() { Name = appName };
                    apps.Add(app);
                    tr.AddNewlyCreatedDBObject(app, true);
                }
                tr.GetObject(id, OpenMode.ForWrite).XData = data;
                tr.Commit();
            }
        }
    }
}
