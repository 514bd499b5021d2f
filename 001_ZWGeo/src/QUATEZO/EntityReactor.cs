/*
 * Entry point for registering a drawing object by its ObjectId: Join checks the initialization
 * flag, then calls Init and add with the id when it reports not initialized.
 */
using System.Windows.Forms;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWGeo;
using ZWLibrary;

namespace QUATEZO
{
    class EntityReactor
    {
        public static void Join(ObjectId id)
        {
            if (!IsInitialized())
            {
                Init();
                add(id);
            }
        }
        static bool IsInitialized()
        {
            return false;
        }
        static void Init()
        {
        }
        static void add(ObjectId id)
        {
        }
    }
}
