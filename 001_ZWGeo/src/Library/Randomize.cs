/*
 * Draws a random integer from 1 to Max−1 and returns it as hex, zero-padded to floor(log10 Max)
 * digits.
 */
using System;

namespace Library
{
    public class Randomize
    {

        public static string calHex(int Max)
        {
            Random rnd = new Random();
            int dec = rnd.Next(1, Max);
            int digits = (int)Math.Floor(Math.Log10(Max));
            return UIMath.DecToHex(dec, digits);
        }
    }
}
