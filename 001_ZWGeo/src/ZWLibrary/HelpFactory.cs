namespace ZWLibrary
{
    /// <summary>
    /// Holds the help file and the help configuration file.
    /// </summary>
    public class HelpFactory
    {
        public HelpFactory(string chmPath, string cfgPath)
        {
        }
    }
}
