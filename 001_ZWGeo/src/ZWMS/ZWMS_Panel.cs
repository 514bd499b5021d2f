/*
 * Locks the active document around panel actions and stores or reads a localization string as
 * extended data on model space under the ZWMS application name. Localization falls back to the
 * drawing's folder when no such data exists.
 */
using System;
using System.IO;

using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Windows;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Internal;

using ZWLibrary;

namespace ZWMS
{
    internal class Panel_cmd
    {
        private DocumentLock _docLock;

        internal void Lock()
        {
            try
            {
                Document doc = Application.DocumentManager.MdiActiveDocument;
                _docLock = doc.LockDocument();
                ZwSoft.ZwCAD.Internal.Utils.SetFocusToDwgView();
            }
            catch (System.Exception exc) { ZWPrinter.Print(exc); }
        }

        /// <summary>
        /// Call only after a Lock that succeeded, since _docLock is set only then.
        /// </summary>
        internal void UnLock()
        {
            _docLock.Dispose();
        }
    }

    public class ZWMS_ActiveDocument
    {

        public static string _TAG = "ZWMS";



        public void SaveLocalization( string localization)
        {

            ResultBuffer rb = new ResultBuffer();
            rb.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, _TAG));
            rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, localization));

            XData.Save(new Blocks().ModelSpace(), rb, _TAG);
        }


        public string Localization()
        {
            ResultBuffer rb = XData.Get(new Blocks().ModelSpace(), _TAG);
            if (rb != null)
            {
                var it = rb.GetEnumerator();
                // Skips the application-name entry to reach the stored string, the second value
                // written by SaveLocalization.
                it.MoveNext();
                it.MoveNext();

                return it.Current.Value.ToString();
            }

            // A bare name such as Drawing1.dwg has no folder, so the empty result leads to null.
            string dir = Path.GetDirectoryName(Application.DocumentManager.MdiActiveDocument.Name);
            if (!string.IsNullOrEmpty(dir))
                return dir;

            return null;
        }

    }

}
