// Stand-in for the Unity engine (UnityEngine.Object): the base of every engine object. A destroyed
// object compares equal to null and tests false, as in the engine; Instantiate deep-copies a
// GameObject hierarchy (see Cloner.cs); Destroy takes effect at the end of the frame (EngineLoop.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;

		int m_id = ++s_nextId;
		string m_name = "";
		internal bool m_destroyed;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal void NewIdentity()
		{
			m_id = ++s_nextId;
			m_destroyed = false;
		}

		internal virtual string GetName() { return m_name; }
		internal virtual void SetName(string value) { m_name = value ?? ""; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (ReferenceEquals(o, null) && other != null)
				return false;
			return this == o;
		}

		public override int GetHashCode() { return m_id; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// ----- creation and destruction -----

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }
		// The copy is made under parent (keeping its local place) before its Awake runs.
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, null, null, parent); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
				return;
			EngineLoop.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj))
				return;
			EngineLoop.DestroyNow(obj);
		}

		// Scenes are never unloaded here, so every object already survives a load.
		public static void DontDestroyOnLoad(Object target) { }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in FindAll(type))
				return o;
			return null;
		}

		// Objects on active GameObjects only, as the engine finds them.
		static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject go in GameObject.s_all.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					yield return go;
				foreach (Component c in go.m_components.ToArray())
					if (!c.m_destroyed && type.IsInstanceOfType(c))
						yield return c;
			}
		}
	}
}
