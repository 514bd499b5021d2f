using System;
using System.IO;

namespace Library
{
    /// <summary>
    /// Appends each message as a line to a text file; the file's folder is created first.
    /// </summary>
    public class Logger_TxtFile : Logger
    {
        private string _path;

        public Logger_TxtFile(string path)
        {
            _path = path;
            UserFile.EnsurePathExist(path);
        }

        public override void Print(string message)
        {
            File.AppendAllText(_path, message + Environment.NewLine);
        }
    }
}
