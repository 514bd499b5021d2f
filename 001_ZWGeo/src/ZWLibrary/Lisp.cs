using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    public static class Lisp
    {
        /// <summary>
        /// Value of a Lisp symbol of the active document; null when it is not a list.
        /// </summary>
        public static ResultBuffer getValue(string symbol)
        {
            return ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.GetLispSymbol(symbol) as ResultBuffer;
        }
    }
}
