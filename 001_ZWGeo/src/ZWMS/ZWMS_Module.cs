/*
 * Starts and stops the WMS module: Initialize keeps the log, hooks the raster-erase reactor and
 * routes WMS printing through ZWMS_Printer, and Terminate unhooks the reactor. DocumentActivated
 * does nothing.
 */
using System.Windows.Forms;

using ZwSoft.ZwCAD.Runtime;

using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Windows;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.GraphicsInterface;
using ZwSoft.ZwCAD.Internal;

using ZWLibrary;


namespace ZWMS
{
    public class ZWMS_Module 
    {
        #region Static fields and methods

        public static PaletteSet _panel ;
        public static GIS.Utils.GisImport_Log Log = null;

        public static void Initialize(Library.ITextProvider txts, GIS.Utils.GisImport_Log log)
        {
            Log = log;

            // Needs an active document, as the reactor hooks its database at once.
            EraseMaps_Reactor.Initialize(txts, log);
            WMS.WMSPrinter._printer = new WMS.ZWMS_Printer();

            return;
        }

        public static void Terminate()
        {
            EraseMaps_Reactor.Terminate();

            return;
        }

        public static void DocumentActivated()
        {
        }

        #endregion
    }
}
