using System;
using System.Collections.Generic;

namespace Alsanor.Utils
{
	/// <summary>
	/// Typed helpers over System.Enum.
	/// </summary>
	public static class EnumUtils
	{
		/// <summary>
		/// The member named text, ignoring case ("Top" or "top"); a number in the text gives that
		/// value. Null, empty or unknown text throws an ArgumentException.
		/// </summary>
		public static T ParseEnum<T>(string text) where T : struct
		{
			if (string.IsNullOrEmpty(text))
				throw new ArgumentException("No " + typeof(T).Name + " name given");
			return (T)Enum.Parse(typeof(T), text.Trim(), true);
		}

		/// <summary>
		/// Every value in declaration order.
		/// </summary>
		public static T[] GetValues<T>() where T : struct
		{
			return (T[])Enum.GetValues(typeof(T));
		}

		/// <summary>
		/// Every member's name in declaration order.
		/// </summary>
		public static List<string> EnumToStringList<T>() where T : struct
		{
			List<string> names = new List<string>();
			foreach (T value in GetValues<T>())
				names.Add(value.ToString());
			return names;
		}
	}
}
