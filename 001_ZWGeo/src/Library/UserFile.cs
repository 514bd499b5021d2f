using System.IO;

namespace Library
{
    public static class UserFile
    {
        /// <summary>
        /// Creates the folder of the file path; true when it exists.
        /// </summary>
        public static bool EnsurePathExist(string path)
        {
            string dir = Path.GetDirectoryName(path);
            if (string.IsNullOrEmpty(dir))
                return true;
            Directory.CreateDirectory(dir);
            return Directory.Exists(dir);
        }
    }
}
