namespace ZWLibrary
{
    /// <summary>
    /// Holds the help file and the help configuration file.
    /// </summary>
    public class HelpFactory
    {
        private readonly string _chmPath;
        private readonly string _cfgPath;

        public HelpFactory(string chmPath, string cfgPath)
        {
            _chmPath = chmPath;
            _cfgPath = cfgPath;
        }
    }
}
