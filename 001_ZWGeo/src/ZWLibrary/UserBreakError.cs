namespace ZWLibrary
{
    /// <summary>
    /// Thrown when the user cancels a prompt.
    /// </summary>
    public class UserBreakError : System.Exception
    {
    }
}
