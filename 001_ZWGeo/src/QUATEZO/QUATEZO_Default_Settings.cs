/*
 * Defaults are three decimal places, with the decimal and column separators taken from the
 * installed UI culture's number format.
 */
using System.Globalization;

namespace QUATEZO
{
    public class QUATEZO_Default_Settings : QUATEZO_Settings
    {
        public QUATEZO_Default_Settings()
        {
            var nf = CultureInfo.InstalledUICulture.NumberFormat;

            _decprecision = 3;
            _decseparator = nf.NumberDecimalSeparator;
            _colseparator = nf.NumberGroupSeparator;
        }
    }
}
