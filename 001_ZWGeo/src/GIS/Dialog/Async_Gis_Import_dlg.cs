using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Library;

namespace GIS.Dialog
{
    /// <summary>
    /// Import dialog that runs the drawing in the background: started runs it, canceled stops it.
    /// Derived dialogs subscribe to both in Init. No import form opens it yet.
    /// </summary>
    public class Async_Gis_Import_dlg : Form
    {
        public delegate Task StartedHandler(EventArgs e);
        public delegate void CanceledHandler(EventArgs e);

        public event StartedHandler started;
        public event CanceledHandler canceled;

        Logger _log;

        public Async_Gis_Import_dlg(Logger log)
        {
            _log = log;
            Init();
        }

        protected virtual void Init()
        {
        }

        /// <summary>
        /// Runs on the task that started gives; the log tells whether it was cancelled.
        /// </summary>
        protected void draw(CancellationToken token)
        {
            _log.Print(GetType().Name + (token.IsCancellationRequested ? ": canceled" : ": done"));
        }
    }
}
