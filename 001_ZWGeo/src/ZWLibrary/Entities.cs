/*
 * Narrows a fixed collection of ids to those whose entity is on a named layer, opening each object
 * for read through the caller's transaction.
 */
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    /// <summary>
    /// A set of entity ids.
    /// </summary>
    public class Entities
    {
        private ObjectIdCollection _ids;

        public Entities(ObjectIdCollection ids)
        {
            _ids = ids;
        }

        public ObjectIdCollection FilterByLayer(string layer, Transaction tr)
        {
            ObjectIdCollection result = new ObjectIdCollection();
            foreach (ObjectId id in _ids)
            {
                // Layer names are compared with ==, so the match is case-sensitive; ids of objects
                // that are not entities are dropped.
                if (tr.GetObject(id, OpenMode.ForRead) is Entity e && e.Layer == layer)
                    result.Add(id);
            }
            return result;
        }
    }
}
