namespace ZWLibrary
{
    public static class UserFile
    {
        /// <summary>
        /// Creates the folder of the file path; true when it exists.
        /// </summary>
        public static bool EnsurePathExist(string path)
        {
            return Library.UserFile.EnsurePathExist(path);
        }
    }
}
