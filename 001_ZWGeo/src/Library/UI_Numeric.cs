using System;
using System.Globalization;

namespace Library
{
    public static class UI_Numeric
    {
        /// <summary>
        /// True when the text reads as a number in the given format.
        /// </summary>
        public static bool IsNumeric(this string text, IFormatProvider provider)
        {
            return double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, provider, out _);
        }
    }
}
