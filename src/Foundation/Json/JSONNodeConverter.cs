/*
 * Bridges nodes and Newtonsoft serialization. Nodes are written as compact raw JSON. They are read
 * by loading one token tree, printing it compactly and parsing that text with JSONReader.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Alsanor.Foundation.Json
{
	/// <summary>
	/// Lets Newtonsoft write and read nodes that sit inside plain objects and dictionaries.
	/// </summary>
	internal class JSONNodeConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return typeof(JSONNode).IsAssignableFrom(objectType);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			writer.WriteRawValue(JSONWriter.Write((JSONNode)value, false, 1, ' '));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// A JSON null read into a JSONNode subtype such as JSONObject gives null, but read
			// into JSONNode itself it becomes a node holding null.
			if (reader.TokenType == JsonToken.Null && objectType != typeof(JSONNode))
				return null;
			JToken token = JToken.ReadFrom(reader);
			JSONNode node = JSONReader.Parse(token.ToString(Formatting.None));
			// For example, an array read into a JSONObject member throws here.
			if (!objectType.IsInstanceOfType(node))
				throw new JsonSerializationException("Expected " + objectType.Name + " but read " + token.Type);
			return node;
		}
	}
}
