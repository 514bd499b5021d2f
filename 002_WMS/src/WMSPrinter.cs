using System;

namespace WMS
{
    /// <summary>
    /// Sends messages to the printer that the host application sets.
    /// </summary>
    public static class WMSPrinter
    {
        public static Printer _printer;

        public static void Print(string msg)
        {
            _printer.Print(msg);
        }

        public static void Print(Exception ex)
        {
            _printer.Print(ex.Message);
        }
    }
}
