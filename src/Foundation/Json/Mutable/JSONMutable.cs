using Alsanor.Foundation.Json;

namespace Alsanor.Foundation.Json.Mutable
{
	/// <summary>
	/// The changing side of the JSON nodes, apart from their reads: code that builds or edits
	/// nodes imports this namespace. Values go in as JSONNode.From makes them (lists become
	/// arrays, dictionaries objects).
	/// </summary>
	public static class JSONMutable
	{
		/// <summary>
		/// Sets key on an object node, replacing an earlier value. On any other node it does
		/// nothing and returns false.
		/// </summary>
		public static bool Add(this JSONNode node, string key, object value)
		{
			JSONObject obj = node as JSONObject;
			if (obj == null || key == null)
				return false;
			obj.Set(key, JSONNodeBuilder.From(value));
			return true;
		}

		public static bool Remove(this JSONNode node, string key)
		{
			JSONObject obj = node as JSONObject;
			return obj != null && key != null && obj.Unset(key);
		}

		public static void Add(this JSONArray array, object value)
		{
			array.InsertNode(array.Count, JSONNodeBuilder.From(value));
		}

		public static void Insert(this JSONArray array, int index, object value)
		{
			array.InsertNode(index, JSONNodeBuilder.From(value));
		}

		/// <summary>
		/// Removes that very node (not an equal copy).
		/// </summary>
		public static bool Remove(this JSONArray array, JSONNode node)
		{
			return array.RemoveNode(node);
		}

		public static void RemoveAt(this JSONArray array, int index)
		{
			array.RemoveNodeAt(index);
		}

		public static void Clear(this JSONArray array)
		{
			array.ClearNodes();
		}
	}
}
