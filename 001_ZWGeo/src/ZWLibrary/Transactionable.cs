/*
 * Wraps one transaction of the active document. StartTransaction must run before Tr is used.
 * CommitTransaction commits and disposes it, after which Tr still refers to the disposed
 * transaction.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    /// <summary>
    /// Holds one transaction of the active document.
    /// </summary>
    public class Transactionable
    {
        public Transaction Tr { get; private set; }

        public Transactionable(IZWLogger log)
        {
        }

        public void StartTransaction()
        {
            Tr = Application.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction();
        }

        public void CommitTransaction()
        {
            Tr.Commit();
            Tr.Dispose();
        }
    }
}
