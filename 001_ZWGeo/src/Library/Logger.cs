namespace Library
{
    /// <summary>
    /// Base of the loggers that write one message at a time.
    /// </summary>
    public abstract class Logger
    {
        public abstract void Print(string message);
    }
}
