using ZwSoft.ZwCAD.ApplicationServices;

namespace ZWLibrary
{
    /// <summary>
    /// Locks the active document between Lock and Unlock.
    /// </summary>
    public class DocLocker
    {
        private DocumentLock _lock;

        public void Lock()
        {
            _lock = Application.DocumentManager.MdiActiveDocument.LockDocument();
        }

        public void Unlock()
        {
            _lock?.Dispose();
            _lock = null;
        }
    }
}
