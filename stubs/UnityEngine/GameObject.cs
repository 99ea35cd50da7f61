// Stand-in for the Unity engine (UnityEngine.GameObject): a real object with a Transform, a list of
// components, a tag, a layer and an active flag. AddComponent runs Awake/OnEnable at once when the
// object is active in the hierarchy (see EngineLoop.cs), and adds [RequireComponent] types first.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		// Every live GameObject, in creation order (FindGameObjectsWithTag, FindObjectOfType).
		internal static readonly List<GameObject> s_all = new List<GameObject>();

		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		// A prefab asset's object (Prefabs.cs): in no scene, so never active and never awakened.
		internal readonly bool m_isAsset;
		readonly Transform m_transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool rectTransform) : this(name, rectTransform, false) { }

		internal GameObject(string name, bool rectTransform, bool asset)
		{
			this.name = name;
			m_isAsset = asset;
			m_transform = (Transform)Component.Create(rectTransform ? typeof(RectTransform) : typeof(Transform), this);
			m_components.Add(m_transform);
			if (!asset)
				s_all.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Any string is kept as a tag in this stub, unlike Unity, which throws when the tag is not
		/// defined. The layer below likewise keeps any int, while Unity accepts only 0 to 31.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!m_activeSelf || m_destroyed || m_isAsset)
					return false;
				Transform parent = m_transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value || m_destroyed)
				return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			if (was != activeInHierarchy)
				EngineLoop.HierarchyActiveChanged(this);
		}

		// ----- components -----

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (m_destroyed)
				return null;
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && GetComponent(t) == null)
						AddComponent(t);
			Component c = Component.Create(componentType, this);
			m_components.Add(c);
			if (!m_isAsset)
				EngineLoop.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(this, typeof(T), true, includeInactive, found);
			return found.Count > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(this, typeof(T), true, includeInactive, found);
			return found.ToArray();
		}

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_transform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy)
					continue;
				Component c = t.gameObject.GetComponent(type);
				if (c != null)
					return c;
			}
			return null;
		}

		// Depth first, this object before its children; inactive objects only when asked.
		static void Collect<T>(GameObject go, Type type, bool children, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			foreach (Component c in go.m_components)
				if (type.IsInstanceOfType(c))
					found.Add((T)(object)c);
			if (children)
				foreach (Transform child in go.m_transform.m_children)
					Collect(child.gameObject, type, true, includeInactive, found);
		}

		// ----- messages -----

		// Calls the named method (any visibility) on every MonoBehaviour of this object.
		public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, true, options); }

		void Send(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed && EngineLoop.CallMessage((MonoBehaviour)c, methodName, value, hasValue))
					received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ----- finding -----

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			foreach (GameObject go in s_all)
				if (go.activeInHierarchy && go.tag == tag)
					return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			// A tag that is not defined gives an empty array in this stub, unlike Unity, which
			// throws.
			foreach (GameObject go in s_all)
				if (go.activeInHierarchy && go.tag == tag)
					found.Add(go);
			return found.ToArray();
		}
	}
}
