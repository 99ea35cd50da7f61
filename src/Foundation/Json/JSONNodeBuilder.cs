using System;
using System.Collections;
using Newtonsoft.Json;

namespace Alsanor.Foundation.Json
{
	/// <summary>
	/// Turns a value that callers add (a node, string, number, bool, enum, list, dictionary or
	/// plain object) into a node. Lists become arrays, dictionaries objects with their keys as
	/// text, and any other object goes through Newtonsoft's serializer.
	/// </summary>
	internal static class JSONNodeBuilder
	{
		public static JSONNode From(object value)
		{
			if (value == null)
				return new JSONNode(null);

			JSONNode node = value as JSONNode;
			if (node != null)
				return node;

			if (value is string || value is bool)
				return new JSONNode(value);
			if (value is char)
				return new JSONNode(value.ToString());
			if (value is Enum)
				return new JSONNode(Convert.ToInt64(value));
			if (value is DateTime)
				return new JSONNode(((DateTime)value).ToString("o"));
			if (value.GetType().IsPrimitive || value is decimal)
				return new JSONNode(value);

			IDictionary dictionary = value as IDictionary;
			if (dictionary != null)
			{
				JSONObject obj = new JSONObject();
				foreach (DictionaryEntry entry in dictionary)
				{
					string key = entry.Key is string ? (string)entry.Key : JSONWriter.FormatKey(entry.Key);
					obj.Set(key, From(entry.Value));
				}
				return obj;
			}

			IEnumerable enumerable = value as IEnumerable;
			if (enumerable != null)
			{
				JSONArray array = new JSONArray();
				foreach (object item in enumerable)
					array.InsertNode(array.Count, From(item));
				return array;
			}

			return JSONReader.Parse(JsonConvert.SerializeObject(value, JSON.settings));
		}
	}
}
