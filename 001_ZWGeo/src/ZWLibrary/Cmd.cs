/*
 * Base for commands: subclasses override Init, whose default is OK, and the name and help methods,
 * whose defaults are empty strings, and call startTransaction to open tr.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWLibrary
{
    /// <summary>
    /// Root of every command; tr is the command's transaction.
    /// </summary>
    public abstract class Cmd
    {
        protected Transaction tr;

        public virtual ErrorStatus Init()
        {
            return ErrorStatus.OK;
        }

        public virtual string cmdname()
        {
            return "";
        }

        public virtual string helppath()
        {
            return "";
        }

        public virtual string helpID()
        {
            return "";
        }

        protected void startTransaction()
        {
            // The transaction comes from the document active at the time of the call; committing
            // and disposing tr is left to the subclass.
            tr = Application.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction();
        }
    }
}
