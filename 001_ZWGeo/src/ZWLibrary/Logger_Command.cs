namespace ZWLibrary
{
    /// <summary>
    /// Logs each message on its own command line.
    /// </summary>
    public class Logger_Command : Library.Logger
    {
        public override void Print(string message)
        {
            ZWPrinter.NewLine();
            ZWPrinter.Print(message);
        }
    }
}
