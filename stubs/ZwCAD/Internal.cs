// Stands in for the ZWCAD .NET API (ZwSoft.ZwCAD.Internal), plus the host's input and output that the Editor uses.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

[assembly: InternalsVisibleTo("ZwCadHost")]

namespace ZwSoft.ZwCAD.Internal
{
    public static class Utils
    {
        public static void SetUndoMark(bool flag) { }
        public static void SetFocusToDwgView() { }
    }

    /// <summary>The host's input and output; while a window is open, waiting for a line keeps its messages flowing.</summary>
    static class HostIO
    {
        internal static TextReader In;
        internal static TextWriter Out = Console.Out;
        /// <summary>True while the last message left its line open; prompts and commands then start a new line.</summary>
        internal static bool Open;

        internal static void Fresh()
        {
            if (Open) Out.WriteLine();
            Open = false;
        }

        internal static string ReadLine()
        {
            TextReader r = In;
            if (r == null) return null;
            if (System.Windows.Forms.Application.OpenForms.Count == 0) return r.ReadLine();
            Task<string> t = Task.Run(() => r.ReadLine());
            while (!t.Wait(20)) System.Windows.Forms.Application.DoEvents();
            return t.Result;
        }
    }
}
