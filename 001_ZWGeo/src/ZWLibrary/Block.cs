using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    /// <summary>
    /// A block reference given by its id.
    /// </summary>
    public class Block
    {
        private ObjectId _id;

        public Block(ObjectId id)
        {
            _id = id;
        }
    }
}
