/*
 * Fills ZWGeo settings from Settings.cfg in the Appdata folder beside the assembly, or from
 * built-in values when that fails. Each line is trimmed and cut at "//". Blank lines and
 * "[section]" lines are skipped. Other lines are split at '=' into a name and a value.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Reflection;
using ZwSoft.ZwCAD.Colors;
using ZWLibrary;
using System.Globalization;

namespace ZWGeo
{
    class ZWGeo_Default_Settings : ZWGeo_Settings
    {
        public ZWGeo_Default_Settings()
        {
            // A missing file, an empty file, or an exception while reading gives false.
            // initDefaultValues then overwrites all three values, including any that were read
            // before the failure.
            if (!loadFromFile())
                initDefaultValues();

        }

        private bool loadFromFile()
        {
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Appdata\Settings.cfg";

            return loadFromFile(path);

        }

        private bool loadFromFile(string path)
        {

            if (!File.Exists(path))
                return false;

            try
            {
                string[] lines = System.IO.File.ReadAllLines(path, Encoding.UTF8);
                if (lines.Length == 0)
                    return false;

                foreach (string _line in lines)
                {
                    string line = _line;
                    //usuniecie wszystkiego od komentarza do konca
                    //usuniecie bialych znakow na poczatku i koncu
                    line = line.Trim().Split(new string[] { "//" }, StringSplitOptions.None)[0].Trim();

                    //puste-> pomijamy
                    if (line.Length == 0)
                        continue;

                    //jesli zawiera wartosc w kwadratowym, to jest to start nowej sesji ->pomijamy
                    if (line.StartsWith("[") && line.EndsWith("]"))
                        continue;

                    // Only the text between the first and second '=' is kept as the value.
                    string[] vals = line.Split(("=").ToCharArray());

                    if (vals.Length < 2) continue;


                    string p_name = vals[0];

                    p_name = p_name.Trim();

                    string val = vals[1];

                    // Quotes are removed but the value is not trimmed, so spaces after '=' stay in
                    // the prefix and suffix.
                    val = val.Replace("\"", "");

                    // Names are matched with Contains in this order. A name holding several keys
                    // sets only the first listed one, and unknown names are ignored.
                    if (p_name.Contains("FM_Prefix") == true)
                    {
                        FM_Prefix = val;

                    }
                    else if (p_name.Contains("FM_Suffix") == true)
                    {
                        FM_Suffix = val;

                    }
                    else if (p_name.Contains("FM_Height") == true)
                    {
                        NumberFormatInfo decimalSep = CultureInfo.InstalledUICulture.NumberFormat;
                        // A dot is turned into the installed UI culture's separator before
                        // parsing. For example, " 1.5" becomes " 1,5" under a comma culture and
                        // parses to 1.5. A bad number throws and drops to the catch.
                        val = val.Replace(".", decimalSep.NumberDecimalSeparator);
                        FM_Height = Double.Parse(val, decimalSep);

                    }





                }

            }
            catch (Exception ex)
            {
                ZWPrinter.Print(ex);
                return false;
            }


            return true;
        }

        private void initDefaultValues()
        {
            FM_Prefix = "- ";
            FM_Suffix = " ";
            FM_Height = 0.75;
        }
    }
}
