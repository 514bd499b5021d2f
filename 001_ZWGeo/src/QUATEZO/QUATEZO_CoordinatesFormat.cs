/*
 * Formats coordinate values as numbers with the decimal precision and separator from the current
 * settings and no digit grouping. A double is formatted directly. A string is parsed first,
 * accepting either a comma or a dot. Null gives "", and any other value or unparsable string is
 * returned through ToString.
 */
using System;
using System.Globalization;
using ZWLibrary;

namespace QUATEZO
{
	public class QUATEZO_CoordinatesFormat : IFormatProvider
	{
		public static string Format(object value)
		{
			if (value == null) return "";

			var provider = new QUATEZO_CoordinatesFormat();
			var nfi = (NumberFormatInfo)provider.GetFormat(typeof(double));

			if (value.GetType() == typeof(double))
			{
				return ((double)value).ToString("N", nfi);
			}

			if (value.GetType() == typeof(string))
			{
				if (TryParseAnySeparator(value.ToString(), out double number))
				{
					return number.ToString("N", nfi);
				}
				return value.ToString();
			}

			return value.ToString();
		}

		private static bool TryParseAnySeparator(string text, out double value)
		{
			value = 0;
			if (string.IsNullOrWhiteSpace(text)) return false;

			// For example, "12,5" becomes "12.5" and parses to 12.5. "1,234.5" becomes "1.234.5",
			// fails, and is returned unchanged.
			return double.TryParse(text.Trim().Replace(',', '.'), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out value);
		}

		public object GetFormat(Type formatType)
		{
			var culture = CultureInfo.InvariantCulture;
			try
			{
				// The format is cloned so the read-only invariant culture is not modified.
				var nfi = (NumberFormatInfo)culture.NumberFormat.Clone();
				var settings = new QUATEZO_Current_Settings().GetSettings();
				nfi.NumberDecimalDigits = settings.DecimalPrecision;
				nfi.NumberDecimalSeparator = settings.DecimalSeparator;
				nfi.NumberGroupSeparator = "";
				return nfi;
			}
			catch (Exception ex)
			{
				ZWPrinter.Print(ex);
			}
			// If reading the settings fails, the plain invariant number format is used, and it
			// groups thousands with commas.
			return culture.NumberFormat;
		}
	}
}
