/*
 * Hooks the base dialog's start and cancel events. Each start runs draw on a thread-pool task with
 * a cancellation token, and cancel signals that token.
 */
using GIS;
using GIS.Dialog;
using System;
using System.Threading;
using System.Threading.Tasks;
using ZWLibrary;
using ZW_Maps;
using static GIS.Dialog.Async_Gis_Import_dlg;

namespace ZWGeo
{
    public partial class ZW_Async_Gis_Import_dlg: Async_Gis_Import_dlg
    {
        private static IZWLogger log = new ZWGIS.Gis_Debug_Logger();
        CancellationTokenSource cts = new CancellationTokenSource();
        protected override void Init()
        {
            started += handler;
            canceled += cancelHandler;
        }
        public ZW_Async_Gis_Import_dlg(Library.Logger log) : base(log) { }
        public Task handler(EventArgs e)
        {
            // A fresh source for each start lets a new run begin after an earlier one was
            // cancelled; cancel reaches only the latest run.
            cts = new CancellationTokenSource();
            return Task.Run(() => { draw(cts.Token); });
        }
        public void cancelHandler(EventArgs e)
        {
            cts.Cancel();
        }
        double r = 0.1;
    }
}
