namespace Library
{
    /// <summary>
    /// Writes messages to the debugger output.
    /// </summary>
    public class Logger_Debug : Logger
    {
        public override void Print(string message)
        {
            System.Diagnostics.Debug.WriteLine(message);
        }
    }
}
