using System;
using System.IO;
using Newtonsoft.Json;

namespace Alsanor.Foundation.Json
{
	/// <summary>
	/// Entry point for JSON text: Deserialize parses into nodes (or into a class through
	/// Newtonsoft), Serialize writes nodes, dictionaries, lists and plain objects back.
	/// </summary>
	public static class JSON
	{
		private static readonly JSONFactory _factory = new JSONFactory();

		internal static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			DateParseHandling = DateParseHandling.None,
			FloatParseHandling = FloatParseHandling.Double,
			Converters = { new JSONNodeConverter() }
		};

		public static JSONFactory Factory
		{
			get { return _factory; }
		}

		/// <summary>
		/// The document's root node. Null text, or text with no value, gives null; malformed text
		/// throws a JsonException.
		/// </summary>
		public static JSONNode Deserialize(string text)
		{
			return JSONReader.Parse(text);
		}

		/// <summary>
		/// Fills a T from the text through Newtonsoft; members that the text lacks keep their
		/// defaults and unknown keys are ignored. Null or blank text gives default(T), as
		/// Deserialize gives null; malformed text throws.
		/// </summary>
		public static T Deserialize<T>(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
				return default(T);
			if (typeof(JSONNode).IsAssignableFrom(typeof(T)))
				return (T)(object)JSONReader.Parse(text);
			return JsonConvert.DeserializeObject<T>(text, settings);
		}

		/// <summary>
		/// JSON text of value: compact, or when pretty is true one value a line indented by
		/// indentSize indentChars per level.
		/// </summary>
		public static string Serialize(object value, bool pretty = false, int indentSize = 1, char indentChar = ' ')
		{
			JSONNode node = value as JSONNode;
			if (node != null)
				return JSONWriter.Write(node, pretty, indentSize, indentChar);

			JsonSerializer serializer = JsonSerializer.Create(settings);
			using (StringWriter text = new StringWriter(System.Globalization.CultureInfo.InvariantCulture))
			using (JsonTextWriter writer = new JsonTextWriter(text))
			{
				writer.Formatting = pretty ? Formatting.Indented : Formatting.None;
				writer.Indentation = Math.Max(0, indentSize);
				writer.IndentChar = indentChar;
				serializer.Serialize(writer, value);
				writer.Flush();
				return text.ToString();
			}
		}
	}
}
