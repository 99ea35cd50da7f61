using System.Globalization;
using System.Text;

namespace Alsanor.NumberUtils
{
	public static class NumberHelpers
	{
		/// <summary>
		/// Groups the digits by three with the given separator: 1234567 and "," give "1,234,567",
		/// -1234 and "." give "-1.234". An empty or null separator gives the plain digits.
		/// </summary>
		public static string FormatWithThousandsSeparator(this long number, string separator)
		{
			string digits = number.ToString(CultureInfo.InvariantCulture);
			bool negative = digits.StartsWith("-");
			if (negative)
				digits = digits.Substring(1);
			if (string.IsNullOrEmpty(separator))
				return negative ? "-" + digits : digits;

			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < digits.Length; i++)
			{
				if (i > 0 && (digits.Length - i) % 3 == 0)
					builder.Append(separator);
				builder.Append(digits[i]);
			}
			return negative ? "-" + builder : builder.ToString();
		}

		public static string FormatWithThousandsSeparator(this int number, string separator)
		{
			return FormatWithThousandsSeparator((long)number, separator);
		}

		/// <summary>
		/// Nothing in the game says what it changes in an already formatted number, so the text is
		/// kept as it is.
		/// </summary>
		public static string FormatToBetterNumber(this string formatted)
		{
			return formatted;
		}
	}
}
