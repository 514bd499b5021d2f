using System;
using Library;

namespace GIS.Utils
{
    /// <summary>
    /// Import log of one command: messages and exceptions go to the logger.
    /// </summary>
    public class GisImport_Log
    {
        Logger _logger;
        string _commandName;

        public GisImport_Log(Logger logger, string commandName)
        {
            _logger = logger;
            _commandName = commandName;
        }

        public void Print(string message)
        {
            _logger.Print(message);
        }

        /// <summary>
        /// Writes the command name and the whole exception, stack trace included.
        /// </summary>
        public void Exception(Exception exception)
        {
            Print(_commandName + ": " + exception);
        }
    }
}
