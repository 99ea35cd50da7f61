// Stand-in for the Unity engine (UnityEngine.Component, Behaviour): a component belongs to one
// GameObject and finds its siblings through it. A component made with `new` (not through
// AddComponent) has no gameObject: its transform is null and its GetComponent calls find nothing.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		[ThreadStatic] static GameObject s_pendingGameObject;
		[ThreadStatic] static Type s_pendingType;

		internal GameObject m_gameObject;

		public Component()
		{
			// AddComponent's object is known inside the component's own constructor, as in the engine.
			if (s_pendingType == GetType())
			{
				m_gameObject = s_pendingGameObject;
				s_pendingGameObject = null;
				s_pendingType = null;
			}
		}

		internal static Component Create(Type type, GameObject go)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
				throw new ArgumentException("AddComponent: " + type + " is not a component type that can be added");
			s_pendingGameObject = go;
			s_pendingType = type;
			try
			{
				Component c = (Component)Activator.CreateInstance(type, true);
				c.m_gameObject = go;
				return c;
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			finally
			{
				s_pendingGameObject = null;
				s_pendingType = null;
			}
		}

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject == null ? null : m_gameObject.transform; } }

		internal override string GetName() { return m_gameObject != null ? m_gameObject.name : base.GetName(); }

		internal override void SetName(string value)
		{
			if (m_gameObject != null)
				m_gameObject.name = value;
			else
				base.SetName(value);
		}

		public string tag
		{
			get { return m_gameObject == null ? "Untagged" : m_gameObject.tag; }
			set { if (m_gameObject != null) m_gameObject.tag = value; }
		}

		public T GetComponent<T>() { return m_gameObject == null ? default(T) : m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject == null ? null : m_gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject == null ? default(T) : m_gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject == null ? new T[0] : m_gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_gameObject == null ? default(T) : m_gameObject.GetComponentInParent<T>(); }
		public Component GetComponentInParent(Type type) { return m_gameObject == null ? null : m_gameObject.GetComponentInParent(type); }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
					return;
				m_enabled = value;
				// In this stub, when a Behaviour that is not a MonoBehaviour is enabled or
				// disabled, the flag is only stored and nothing reacts to it. In Unity, disabling
				// a built-in Behaviour stops its own work.
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null)
					EngineLoop.EnabledChanged(mb);
			}
		}
	}
}
