using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Pool of the board's effect objects, kept by the name of the prefab they were made from
	/// (an instance's "(Clone)" suffix does not count). A pooled object is deactivated and parked
	/// under the pool; GetObjectForType hands one back out, or null when none of that name is
	/// waiting (the caller instantiates a new one). The pool is the scene's ItemEffectPool, made
	/// on first use when the scene has none.
	/// </summary>
	public class ItemEffectPool : MonoBehaviour
	{
		private const string CLONE_SUFFIX = "(Clone)";

		private static ItemEffectPool _instance;

		private readonly Dictionary<string, Stack<GameObject>> _pooled = new Dictionary<string, Stack<GameObject>>();

		public static ItemEffectPool instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<ItemEffectPool>();
				}
				if (_instance == null)
				{
					_instance = new GameObject("ItemEffectPool").AddComponent<ItemEffectPool>();
				}
				return _instance;
			}
		}

		private void Awake()
		{
			if (_instance == null)
			{
				_instance = this;
			}
		}

		private void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}

		/// <summary>
		/// A waiting object made from the prefab of that name, taken out of the pool (still
		/// inactive: the caller places and activates it); null when there is none.
		/// </summary>
		public GameObject GetObjectForType(string objectType)
		{
			Stack<GameObject> pooled;
			if (objectType == null || !_pooled.TryGetValue(objectType, out pooled))
			{
				return null;
			}
			while (pooled.Count > 0)
			{
				GameObject go = pooled.Pop();
				// An object destroyed while it waited is dropped.
				if (go != null)
				{
					go.transform.SetParent(null, false);
					return go;
				}
			}
			return null;
		}

		public void PoolObject(GameObject go)
		{
			if (go == null)
			{
				return;
			}
			string objectType = go.name;
			if (objectType.EndsWith(CLONE_SUFFIX))
			{
				objectType = objectType.Substring(0, objectType.Length - CLONE_SUFFIX.Length);
			}
			Stack<GameObject> pooled;
			if (!_pooled.TryGetValue(objectType, out pooled))
			{
				pooled = new Stack<GameObject>();
				_pooled[objectType] = pooled;
			}
			go.SetActive(false);
			go.transform.SetParent(transform, false);
			if (!pooled.Contains(go))
			{
				pooled.Push(go);
			}
		}
	}
}
