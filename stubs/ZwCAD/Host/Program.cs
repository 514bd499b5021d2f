// Stands in for the ZWCAD host program: runs a plug-in's commands from standard input.
using System;
using System.Text;

namespace ZwCadHost
{
    static class Program
    {
        /// <summary>ZwCadHost.exe [plug-in.dll]: commands and their answers are read line by line from standard input.</summary>
        [STAThread]
        static int Main(string[] args)
        {
            Console.InputEncoding = Console.OutputEncoding = new UTF8Encoding(false);
            Session session = new Session(Console.In, Console.Out);
            if (args.Length > 0 && !session.Load(args[0])) return 1;
            session.Run();
            session.Terminate();
            return 0;
        }
    }
}
