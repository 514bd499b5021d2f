using System;
using ZwSoft.ZwCAD.ApplicationServices;

namespace ZWLibrary
{
    /// <summary>
    /// Writes to the command line of the active document.
    /// </summary>
    public static class ZWPrinter
    {
        public static void NewLine()
        {
            Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\n");
        }

        /// <summary>
        /// Each message ends its line.
        /// </summary>
        public static void Print(string message)
        {
            Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(message + "\n");
        }

        public static void Print(Exception exception)
        {
            Print(exception.Message);
        }

        public static void Print(object value)
        {
            Print(Convert.ToString(value));
        }
    }
}
