/*
 * Defines a single-method contract for anything that can print a log message.
 */
namespace ZWLibrary
{
    public interface IZWLogger
    {
        void Print(string message);
    }
}
