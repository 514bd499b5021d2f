namespace Library
{
    using System.Collections.Generic;
    using System.Linq;
    using System;

    public static class UI_String
    {
        //divides a string into parts of given length and returns them
        public static IEnumerable<string> Split(this string str, int length)
        {
            return Enumerable.Range(0, str.Length / length).Select(x => str.Substring(x * length, length));
        }
        /// <summary>
        /// Checks if the srting s empty
        /// </summary>
        /// <param name="str">the string to check </param>
        /// <returns></returns>
        public static bool IsEmpty(this string str)
        {
            if (str.Length == 0)
            {
                return true;
            }
            return false;
        }

        public static String Reverse(this String str)
        {
            char[] charArray = str.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }
    }//UI_String
}
