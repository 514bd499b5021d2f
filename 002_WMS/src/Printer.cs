namespace WMS
{
    /// <summary>
    /// Where the library's messages are shown.
    /// </summary>
    public abstract class Printer
    {
        public abstract void Print(string msg);
    }
}
