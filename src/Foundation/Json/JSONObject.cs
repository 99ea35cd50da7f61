using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Foundation.Json
{
	/// <summary>
	/// A JSON object. Keys keep the order they were read or added in, so a save writes them back
	/// in the same order. The indexer gives null for a missing key.
	/// </summary>
	public class JSONObject : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
	{
		private readonly List<string> _keys = new List<string>();
		private readonly Dictionary<string, JSONNode> _nodes = new Dictionary<string, JSONNode>();

		public JSONObject()
		{
		}

		public JSONNode this[string key]
		{
			get { return Get(key); }
		}

		public ICollection<string> Keys
		{
			get { return _keys.AsReadOnly(); }
		}

		public ICollection<JSONNode> Values
		{
			get
			{
				List<JSONNode> values = new List<JSONNode>(_keys.Count);
				foreach (string key in _keys)
					values.Add(_nodes[key]);
				return values;
			}
		}

		public override int Count
		{
			get { return _keys.Count; }
		}

		public override bool HasKey(string key)
		{
			return key != null && _nodes.ContainsKey(key);
		}

		public bool ContainsKey(string key)
		{
			return HasKey(key);
		}

		public bool TryGetValue(string key, out JSONNode node)
		{
			node = Get(key);
			return node != null;
		}

		public override JSONNode Get(string key)
		{
			JSONNode node;
			if (key != null && _nodes.TryGetValue(key, out node))
				return node;
			return null;
		}

		public override JSONObject AsDictionary(JSONObject defaultValue = null)
		{
			return this;
		}

		/// <summary>
		/// Sets key to node, replacing an earlier value in its place. A null node is stored as a
		/// JSON null.
		/// </summary>
		internal void Set(string key, JSONNode node)
		{
			if (!_nodes.ContainsKey(key))
				_keys.Add(key);
			_nodes[key] = node ?? new JSONNode(null);
		}

		internal bool Unset(string key)
		{
			if (!_nodes.Remove(key))
				return false;
			_keys.Remove(key);
			return true;
		}

		public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
		{
			foreach (string key in _keys.ToArray())
				yield return new KeyValuePair<string, JSONNode>(key, _nodes[key]);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
