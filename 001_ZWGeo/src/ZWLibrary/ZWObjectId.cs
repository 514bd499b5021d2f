using System;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    /// <summary>
    /// Id of the object with the given hex handle in the working database; Null when there is none.
    /// </summary>
    public class ZWObjectId
    {
        public ObjectId Id { get; private set; }

        public ZWObjectId(string handle)
        {
            try
            {
                Id = HostApplicationServices.WorkingDatabase.GetObjectId(false, new Handle(Convert.ToInt64(handle, 16)), 0);
            }
            catch (Exception)
            {
                Id = ObjectId.Null;
            }
        }
    }
}
