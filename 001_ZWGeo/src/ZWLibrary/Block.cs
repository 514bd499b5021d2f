using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    /// <summary>
    /// A block reference given by its id.
    /// </summary>
    public class Block
    {
        public Block(ObjectId id)
        {
        }
    }
}
