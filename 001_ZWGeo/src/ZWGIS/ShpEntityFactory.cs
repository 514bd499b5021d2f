using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Points, blocks and curves can carry attribute data; other entities are not GIS entities.
    /// </summary>
    public static class ShpEntityFactory
    {
        /// <summary>
        /// Opens the object through the top transaction.
        /// </summary>
        public static bool ValidateType(ObjectId id)
        {
            return isShpType(id.GetObject(OpenMode.ForRead));
        }

        /// <summary>
        /// Null for an entity of another type; an entity without data has a null Data.
        /// </summary>
        public static ShpEntity Create(ObjectId id, Transaction tr)
        {
            DBObject obj = tr.GetObject(id, OpenMode.ForRead);
            if (!isShpType(obj))
                return null;

            ResultBuffer rb = null;
            if (!obj.ExtensionDictionary.IsNull)
            {
                DBDictionary d = (DBDictionary)tr.GetObject(obj.ExtensionDictionary, OpenMode.ForRead);
                if (d.Contains(ShpEntity.Key))
                    rb = ((Xrecord)tr.GetObject(d.GetAt(ShpEntity.Key), OpenMode.ForRead)).Data;
            }
            return new ShpEntity(id, rb);
        }

        private static bool isShpType(DBObject obj)
        {
            return obj is DBPoint || obj is BlockReference || obj is Curve;
        }
    }
}
