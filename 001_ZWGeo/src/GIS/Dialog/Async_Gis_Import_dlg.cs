using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Library;

namespace GIS.Dialog
{
    /// <summary>
    /// Import dialog that runs the drawing in the background: started runs it, canceled stops it.
    /// Derived dialogs subscribe to both in Init.
    /// </summary>
    public class Async_Gis_Import_dlg : Form
    {
        public delegate Task StartedHandler(EventArgs e);
        public delegate void CanceledHandler(EventArgs e);

        public event StartedHandler started;
        public event CanceledHandler canceled;

        public Async_Gis_Import_dlg(Logger log)
        {
            Init();
        }

        protected virtual void Init()
        {
        }

        protected void draw(CancellationToken token)
        {
            throw new NotImplementedException("[gis] Async_Gis_Import_dlg.draw: background import");
        }
    }
}
