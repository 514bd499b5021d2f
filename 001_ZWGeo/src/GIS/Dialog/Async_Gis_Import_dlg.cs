using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Library;

namespace GIS.Dialog
{
    /// <summary>
    /// Progress dialog of an import that draws in the background: when shown it raises started
    /// and closes once the started task ends; its Cancel button raises canceled. Derived dialogs
    /// subscribe to both in Init.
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
            ClientSize = new Size(300, 64);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Button cancel_btn = new Button { Location = new Point(213, 34), Width = 75, Text = new Gis_Texts().get("IDS_Btn_Cancel") };
            cancel_btn.Click += (s, e) => canceled?.Invoke(e);
            Controls.Add(new ProgressBar { Location = new Point(12, 8), Width = 276, Style = ProgressBarStyle.Marquee });
            Controls.Add(cancel_btn);
            Init();
        }

        protected virtual void Init()
        {
        }

        protected override async void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (started != null)
                await started(e);
            Close();
        }

        /// <summary>
        /// The drawing run on the task; the log tells whether it was cancelled.
        /// </summary>
        protected void draw(CancellationToken token)
        {
            _log.Print(GetType().Name + (token.IsCancellationRequested ? ": canceled" : ": done"));
        }
    }
}
