/*
 * Parses JSON text by pulling tokens one at a time. ReadValue turns the current token into a node
 * and recurses through ReadObject and ReadArray for containers. Comments are skipped wherever they
 * appear. Null text, or text with no token, gives null.
 */
using System;
using System.Globalization;
using System.IO;
using System.Numerics;
using Newtonsoft.Json;

namespace Alsanor.Foundation.Json
{
	/// <summary>
	/// Parses JSON text into nodes with Newtonsoft's tokenizer. Dates stay strings, integers are
	/// longs (larger ones doubles) and other numbers doubles. Malformed text, or text after the
	/// first value, throws a JsonException.
	/// </summary>
	internal static class JSONReader
	{
		public static JSONNode Parse(string text)
		{
			if (text == null)
				return null;

			using (JsonTextReader reader = new JsonTextReader(new StringReader(text)))
			{
				// Date-like strings stay plain strings, so they are written back unchanged.
				reader.DateParseHandling = DateParseHandling.None;
				reader.FloatParseHandling = FloatParseHandling.Double;

				if (!ReadToken(reader))
					return null;

				JSONNode root = ReadValue(reader);
				if (ReadToken(reader))
					throw new JsonReaderException("Unexpected " + reader.TokenType + " after the JSON value at line " + reader.LineNumber);
				return root;
			}
		}

		private static bool ReadToken(JsonTextReader reader)
		{
			while (reader.Read())
			{
				if (reader.TokenType != JsonToken.Comment)
					return true;
			}
			return false;
		}

		private static JSONNode ReadValue(JsonTextReader reader)
		{
			switch (reader.TokenType)
			{
				case JsonToken.StartObject:
					return ReadObject(reader);
				case JsonToken.StartArray:
					return ReadArray(reader);
				case JsonToken.Integer:
					// An integer outside long's range arrives as a BigInteger and is stored as the
					// nearest double.
					if (reader.Value is BigInteger)
						return new JSONNode((double)(BigInteger)reader.Value);
					return new JSONNode(Convert.ToInt64(reader.Value, CultureInfo.InvariantCulture));
				case JsonToken.Float:
					return new JSONNode(Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture));
				case JsonToken.String:
				case JsonToken.Boolean:
					return new JSONNode(reader.Value);
				case JsonToken.Null:
				case JsonToken.Undefined:
					return new JSONNode(null);
				default:
					throw new JsonReaderException("Unexpected " + reader.TokenType + " at line " + reader.LineNumber);
			}
		}

		private static JSONObject ReadObject(JsonTextReader reader)
		{
			JSONObject obj = new JSONObject();
			while (true)
			{
				// Each pass starts just after a value, so EndObject here closes the object.
				// Running out of tokens means the text stopped inside it.
				if (!ReadToken(reader))
					throw new JsonReaderException("Unterminated object");
				if (reader.TokenType == JsonToken.EndObject)
					return obj;

				// Here the token is a property name, so Value holds the key.
				string key = (string)reader.Value;
				if (!ReadToken(reader))
					throw new JsonReaderException("Missing value for key " + key);
				// A repeated key keeps the last value, as most parsers do.
				obj.Set(key, ReadValue(reader));
			}
		}

		private static JSONArray ReadArray(JsonTextReader reader)
		{
			JSONArray array = new JSONArray();
			while (true)
			{
				if (!ReadToken(reader))
					throw new JsonReaderException("Unterminated array");
				if (reader.TokenType == JsonToken.EndArray)
					return array;
				// Appends at the end, keeping the document's order.
				array.InsertNode(array.Count, ReadValue(reader));
			}
		}
	}
}
