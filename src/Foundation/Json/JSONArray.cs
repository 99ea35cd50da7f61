using System;
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Foundation.Json
{
	/// <summary>
	/// A JSON array: a read-only list of nodes (a JSON null inside is a node whose value is null).
	/// The IList members that would change it throw; Add, Insert and Remove come from
	/// Alsanor.Foundation.Json.Mutable.
	/// </summary>
	public class JSONArray : JSONNode, IList<JSONNode>, IReadOnlyList<JSONNode>
	{
		private readonly List<JSONNode> _nodes = new List<JSONNode>();

		public JSONArray()
		{
		}

		public JSONNode this[int index]
		{
			get { return _nodes[index]; }
		}

		JSONNode IList<JSONNode>.this[int index]
		{
			get { return _nodes[index]; }
			set { throw ReadOnly(); }
		}

		public override int Count
		{
			get { return _nodes.Count; }
		}

		public bool IsReadOnly
		{
			get { return true; }
		}

		public override JSONArray AsCollection(JSONArray defaultValue = null)
		{
			return this;
		}

		public bool Contains(JSONNode node)
		{
			return _nodes.Contains(node);
		}

		public int IndexOf(JSONNode node)
		{
			return _nodes.IndexOf(node);
		}

		public void CopyTo(JSONNode[] array, int arrayIndex)
		{
			_nodes.CopyTo(array, arrayIndex);
		}

		internal void InsertNode(int index, JSONNode node)
		{
			_nodes.Insert(index, node ?? new JSONNode(null));
		}

		internal bool RemoveNode(JSONNode node)
		{
			return _nodes.Remove(node);
		}

		internal void RemoveNodeAt(int index)
		{
			_nodes.RemoveAt(index);
		}

		internal void ClearNodes()
		{
			_nodes.Clear();
		}

		/// <summary>
		/// Walks a copy, so the array may be changed inside the loop.
		/// </summary>
		public IEnumerator<JSONNode> GetEnumerator()
		{
			return ((IEnumerable<JSONNode>)_nodes.ToArray()).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		void ICollection<JSONNode>.Add(JSONNode item)
		{
			throw ReadOnly();
		}

		void ICollection<JSONNode>.Clear()
		{
			throw ReadOnly();
		}

		bool ICollection<JSONNode>.Remove(JSONNode item)
		{
			throw ReadOnly();
		}

		void IList<JSONNode>.Insert(int index, JSONNode item)
		{
			throw ReadOnly();
		}

		void IList<JSONNode>.RemoveAt(int index)
		{
			throw ReadOnly();
		}

		private static Exception ReadOnly()
		{
			return new NotSupportedException("JSONArray is changed through Alsanor.Foundation.Json.Mutable");
		}
	}
}
