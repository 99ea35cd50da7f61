using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Alsanor.Foundation.Json
{
	/// <summary>
	/// Writes nodes as JSON text: compact, or pretty with one line per value and indentSize
	/// indentChars per level. Object keys come out in their stored order.
	/// </summary>
	internal static class JSONWriter
	{
		public static string Write(JSONNode node, bool pretty, int indentSize, char indentChar)
		{
			StringBuilder builder = new StringBuilder();
			Write(builder, node, pretty, indentSize, indentChar, 0);
			return builder.ToString();
		}

		private static void Write(StringBuilder builder, JSONNode node, bool pretty, int indentSize, char indentChar, int depth)
		{
			JSONObject obj = node as JSONObject;
			JSONArray array = node as JSONArray;
			if (obj != null)
			{
				builder.Append('{');
				bool first = true;
				foreach (KeyValuePair<string, JSONNode> pair in obj)
				{
					if (!first)
						builder.Append(',');
					first = false;
					NewLine(builder, pretty, indentSize, indentChar, depth + 1);
					WriteString(builder, pair.Key);
					builder.Append(pretty ? ": " : ":");
					Write(builder, pair.Value, pretty, indentSize, indentChar, depth + 1);
				}
				if (!first)
					NewLine(builder, pretty, indentSize, indentChar, depth);
				builder.Append('}');
			}
			else if (array != null)
			{
				builder.Append('[');
				for (int i = 0; i < array.Count; i++)
				{
					if (i > 0)
						builder.Append(',');
					NewLine(builder, pretty, indentSize, indentChar, depth + 1);
					Write(builder, array[i], pretty, indentSize, indentChar, depth + 1);
				}
				if (array.Count > 0)
					NewLine(builder, pretty, indentSize, indentChar, depth);
				builder.Append(']');
			}
			else
			{
				object value = node == null ? null : node.value;
				if (value == null)
					builder.Append("null");
				else if (value is string)
					WriteString(builder, (string)value);
				else if (value is bool)
					builder.Append((bool)value ? "true" : "false");
				else
					builder.Append(FormatNumber(value));
			}
		}

		private static void NewLine(StringBuilder builder, bool pretty, int indentSize, char indentChar, int depth)
		{
			if (!pretty)
				return;
			builder.Append('\n');
			builder.Append(indentChar, Math.Max(0, indentSize) * depth);
		}

		/// <summary>
		/// Invariant number text; floats and doubles in their shortest round-trip form. NaN and
		/// infinities have no JSON form and are written as null.
		/// </summary>
		public static string FormatNumber(object value)
		{
			if (value is double)
			{
				double d = (double)value;
				if (double.IsNaN(d) || double.IsInfinity(d))
					return "null";
				return KeepFraction(d.ToString("R", CultureInfo.InvariantCulture));
			}
			if (value is float)
			{
				float f = (float)value;
				if (float.IsNaN(f) || float.IsInfinity(f))
					return "null";
				return KeepFraction(f.ToString("R", CultureInfo.InvariantCulture));
			}
			IFormattable formattable = value as IFormattable;
			if (formattable != null)
				return formattable.ToString(null, CultureInfo.InvariantCulture);
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A whole float or double is written as 2.0, so it reads back as a fraction number.
		/// </summary>
		private static string KeepFraction(string text)
		{
			if (text.IndexOf('.') < 0 && text.IndexOf('E') < 0 && text.IndexOf('e') < 0)
				return text + ".0";
			return text;
		}

		/// <summary>
		/// Text for a dictionary key that is not a string: numbers invariant, enums by name.
		/// </summary>
		public static string FormatKey(object key)
		{
			if (key is Enum)
				return key.ToString();
			return FormatNumber(key);
		}

		public static void WriteString(StringBuilder builder, string text)
		{
			builder.Append('"');
			foreach (char c in text)
			{
				switch (c)
				{
					case '"': builder.Append("\\\""); break;
					case '\\': builder.Append("\\\\"); break;
					case '\b': builder.Append("\\b"); break;
					case '\f': builder.Append("\\f"); break;
					case '\n': builder.Append("\\n"); break;
					case '\r': builder.Append("\\r"); break;
					case '\t': builder.Append("\\t"); break;
					default:
						if (c < ' ')
							builder.Append("\\u").Append(((int)c).ToString("x4"));
						else
							builder.Append(c);
						break;
				}
			}
			builder.Append('"');
		}
	}
}
