// Stand-in for the Unity engine (UnityEngine player loop and Time): the frames, pumped by the start.
//
// Host-facing API (not part of Unity's API):
//   EngineLoop.Frame(float deltaTime)  runs one frame. Order: Time advances (frameCount, time,
//       deltaTime, unscaledDeltaTime, realtimeSinceStartup all by deltaTime); coroutines waiting on
//       WaitForFixedUpdate resume; Start (once, before the first Update) then Update on every enabled
//       MonoBehaviour of an active GameObject; due Invokes; coroutines waiting on `yield null` (or
//       any other value) and on WaitForSeconds (by Time.time) resume; LateUpdate; coroutines waiting
//       on WaitForEndOfFrame resume; objects given to Destroy are destroyed (OnDisable, OnDestroy).
//   EngineLoop.ResourcesRoot  folder that Resources.Load reads (default: the nearest `Resources`
//       folder found walking up from the current directory).
//   EngineLoop.SaveFolder  folder of Application.persistentDataPath and the PlayerPrefs file
//       (default: `save` in the current directory); created on first use.
//   EngineLoop.QuitRequested  true once Application.Quit was called.
//   EngineLoop.RequestedScene  the last scene name given to SceneManager.LoadScene or
//       Application.LoadLevelAdditiveAsync (no scene is loaded; the start decides), else null.
//   EngineLoop.Reset()  destroys every GameObject (with OnDisable/OnDestroy) and clears time,
//       coroutines, invokes and the flags above, e.g. between tests.
//
// Awake runs when a component is added to an active GameObject, or when its GameObject first
// becomes active; OnEnable/OnDisable follow the enabled flag and the active state. A GameObject
// made inactive stops its behaviours' coroutines; a destroyed behaviour stops its coroutines and
// invokes. Magic methods are found by reflection at any visibility (the most derived declaration);
// an exception they throw is logged with Debug.LogException and the frame goes on, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal enum Wait { Running, NextFrame, Seconds, EndOfFrame, FixedUpdate, Coroutine }
		enum Phase { Idle, Fixed, Update, Late, EndOfFrame }

		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<PendingDestroy> s_destroys = new List<PendingDestroy>();
		static Phase s_phase = Phase.Idle;

		class InvokeEntry { public MonoBehaviour owner; public string method; public Action action; public float due; public int frame; }
		class PendingDestroy { public Object obj; public float due; public int frame; }

		// ----- host-facing -----

		static string s_resourcesRoot;
		static string s_saveFolder;

		public static string ResourcesRoot
		{
			get
			{
				if (s_resourcesRoot == null)
				{
					for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "Resources")))
						{
							s_resourcesRoot = Path.Combine(d.FullName, "Resources");
							break;
						}
					if (s_resourcesRoot == null)
						s_resourcesRoot = Path.GetFullPath("Resources");
				}
				return s_resourcesRoot;
			}
			set { s_resourcesRoot = value == null ? null : Path.GetFullPath(value); }
		}

		public static string SaveFolder
		{
			get
			{
				if (s_saveFolder == null)
					s_saveFolder = Path.GetFullPath("save");
				Directory.CreateDirectory(s_saveFolder);
				return s_saveFolder;
			}
			set
			{
				s_saveFolder = value == null ? null : Path.GetFullPath(value);
				PlayerPrefs.Unload();
			}
		}

		public static bool QuitRequested { get; internal set; }
		public static string RequestedScene { get; internal set; }

		public static void Frame(float deltaTime)
		{
			if (s_phase != Phase.Idle)
				throw new InvalidOperationException("EngineLoop.Frame was called from inside a frame");
			try
			{
				Time.Advance(deltaTime);
				int frame = Time.frameCount;

				s_phase = Phase.Fixed;
				ResumeWhere(c => c.m_wait == Wait.FixedUpdate && c.m_waitFrame <= frame);

				s_phase = Phase.Update;
				foreach (MonoBehaviour mb in s_behaviours.ToArray())
					if (!mb.m_started && Runnable(mb))
					{
						mb.m_started = true;
						IEnumerator routine = Call(mb, "Start") as IEnumerator;
						if (routine != null && Runnable(mb))
							StartCoroutine(mb, routine, null);
					}
				foreach (MonoBehaviour mb in s_behaviours.ToArray())
					if (mb.m_started && Runnable(mb))
						Call(mb, "Update");

				RunInvokes();
				ResumeWhere(c => (c.m_wait == Wait.NextFrame && c.m_waitFrame < frame)
					|| (c.m_wait == Wait.Seconds && c.m_waitFrame < frame && Time.time >= c.m_waitUntil));

				s_phase = Phase.Late;
				foreach (MonoBehaviour mb in s_behaviours.ToArray())
					if (mb.m_started && Runnable(mb))
						Call(mb, "LateUpdate");

				s_phase = Phase.EndOfFrame;
				ResumeWhere(c => c.m_wait == Wait.EndOfFrame && c.m_waitFrame <= frame);

				RunDestroys();
			}
			finally
			{
				s_phase = Phase.Idle;
			}
		}

		public static void Reset()
		{
			foreach (GameObject go in GameObject.s_all.ToArray())
				if (!go.m_destroyed && go.transform.parent == null)
					DestroyNow(go);
			GameObject.s_all.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_destroys.Clear();
			Time.Reset();
			QuitRequested = false;
			RequestedScene = null;
		}

		static bool Runnable(MonoBehaviour mb)
		{
			return !mb.m_destroyed && mb.m_awoken && mb.enabled && mb.gameObject != null && mb.gameObject.activeInHierarchy;
		}

		// ----- magic methods -----

		static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();

		static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			var key = (type, name, parameterCount);
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found))
				return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(flags))
					if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
			s_methods[key] = found;
			return found;
		}

		static object Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			return m == null ? null : Invoke(mb, m, null);
		}

		static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		// StartCoroutine(string) and Invoke(string): a method without parameters, by name.
		internal static object CallByName(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			if (m != null)
				return Invoke(mb, m, null);
			Debug.LogError("Trying to call method " + mb.GetType().Name + "." + name + " which couldn't be found.");
			return null;
		}

		// SendMessage: a method taking the value (or nothing); false when there is none.
		internal static bool CallMessage(MonoBehaviour mb, string name, object value, bool hasValue)
		{
			MethodInfo m = hasValue ? FindMethod(mb.GetType(), name, 1) : null;
			if (m != null && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
			{
				Invoke(mb, m, new object[] { value });
				return true;
			}
			m = FindMethod(mb.GetType(), name, 0);
			if (m == null)
				return false;
			Invoke(mb, m, null);
			return true;
		}

		static void Awake(MonoBehaviour mb)
		{
			mb.m_awoken = true;
			Call(mb, "Awake");
		}

		static void Enable(MonoBehaviour mb)
		{
			if (mb.m_onEnableCalled || mb.m_destroyed)
				return;
			mb.m_onEnableCalled = true;
			Call(mb, "OnEnable");
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.m_onEnableCalled)
				return;
			mb.m_onEnableCalled = false;
			Call(mb, "OnDisable");
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
				return;
			s_behaviours.Add(mb);
			GameObject go = mb.gameObject;
			if (!go.activeInHierarchy)
				return;
			Awake(mb);
			if (mb.enabled && go.activeInHierarchy)
				Enable(mb);
		}

		// Called after go's activeInHierarchy changed; its active descendants changed with it.
		internal static void HierarchyActiveChanged(GameObject go)
		{
			bool active = go.activeInHierarchy;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_destroyed)
					continue;
				if (go.activeInHierarchy != active)
					return; // a callback changed it again, and that change did its own pass
				if (active)
				{
					if (!mb.m_awoken)
						Awake(mb);
					if (mb.enabled && go.activeInHierarchy)
						Enable(mb);
				}
				else
				{
					Disable(mb);
					StopCoroutines(co => co.m_owner == mb);
				}
			}
			foreach (Transform child in go.transform.m_children.ToArray())
				if (child.gameObject.m_activeSelf && !child.m_destroyed)
					HierarchyActiveChanged(child.gameObject);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.m_destroyed || !mb.m_awoken || mb.gameObject == null || !mb.gameObject.activeInHierarchy)
				return;
			if (mb.enabled)
				Enable(mb);
			else
				Disable(mb);
		}

		// ----- coroutines -----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				throw new NullReferenceException("StartCoroutine: routine is null");
			if (owner.m_destroyed || (owner.gameObject != null && !owner.gameObject.activeInHierarchy))
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			return Begin(owner, routine, methodName, null);
		}

		static Coroutine Begin(MonoBehaviour owner, IEnumerator routine, string methodName, Coroutine parent)
		{
			Coroutine c = new Coroutine { m_owner = owner, m_routine = routine, m_methodName = methodName, m_parent = parent };
			s_coroutines.Add(c);
			Step(c);
			return c;
		}

		static bool OwnerAlive(MonoBehaviour owner)
		{
			return !owner.m_destroyed && (owner.gameObject == null || owner.gameObject.activeInHierarchy);
		}

		// Runs the coroutine up to its next yield and records what it waits for.
		static void Step(Coroutine c)
		{
			while (true)
			{
				if (c.m_done)
					return;
				if (!OwnerAlive(c.m_owner))
				{
					StopCoroutines(x => x == c);
					return;
				}
				c.m_wait = Wait.Running;
				bool more;
				try
				{
					more = c.m_routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
				}
				if (c.m_done)
					return; // stopped from inside itself
				if (!more)
				{
					End(new List<Coroutine> { c });
					return;
				}
				object current = c.m_routine.Current;
				if (current is IEnumerator)
				{
					Coroutine child = Begin(c.m_owner, (IEnumerator)current, null, c);
					if (child.m_done)
						continue;
					c.m_wait = Wait.Coroutine;
					c.m_waitingOn = child;
				}
				else if (current is Coroutine && !((Coroutine)current).m_done)
				{
					c.m_wait = Wait.Coroutine;
					c.m_waitingOn = (Coroutine)current;
				}
				else if (current is WaitForSeconds)
				{
					c.m_wait = Wait.Seconds;
					c.m_waitFrame = Time.frameCount;
					c.m_waitUntil = Time.time + ((WaitForSeconds)current).m_Seconds;
				}
				else if (current is WaitForEndOfFrame)
				{
					c.m_wait = Wait.EndOfFrame;
					bool thisFrame = s_phase != Phase.Idle && s_phase != Phase.EndOfFrame;
					c.m_waitFrame = thisFrame ? Time.frameCount : Time.frameCount + 1;
				}
				else if (current is WaitForFixedUpdate)
				{
					c.m_wait = Wait.FixedUpdate;
					c.m_waitFrame = Time.frameCount + 1;
				}
				else
				{
					// null, a finished coroutine, an AsyncOperation (always done here) or any other value
					c.m_wait = Wait.NextFrame;
					c.m_waitFrame = Time.frameCount;
				}
				return;
			}
		}

		static void ResumeWhere(Predicate<Coroutine> due)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
				if (!c.m_done && due(c))
					Step(c);
		}

		// Ends the given coroutines (finished or stopped), stops the bare IEnumerators they were
		// waiting in, and resumes the coroutines that were waiting on them.
		static void End(List<Coroutine> ended)
		{
			for (int i = 0; i < ended.Count; ++i)
			{
				Coroutine c = ended[i];
				c.m_done = true;
				s_coroutines.Remove(c);
				foreach (Coroutine child in s_coroutines.ToArray())
					if (child.m_parent == c && !child.m_done && !ended.Contains(child))
						ended.Add(child);
			}
			foreach (Coroutine waiter in s_coroutines.ToArray())
				if (!waiter.m_done && waiter.m_wait == Wait.Coroutine && waiter.m_waitingOn != null && waiter.m_waitingOn.m_done)
				{
					waiter.m_waitingOn = null;
					Step(waiter);
				}
		}

		internal static void StopCoroutines(Predicate<Coroutine> which)
		{
			List<Coroutine> stop = s_coroutines.FindAll(c => !c.m_done && which(c));
			if (stop.Count > 0)
				End(stop);
		}

		// ----- invokes -----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			s_invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, frame = Time.frameCount });
		}

		// The engine's own timed work (an animation event): runs with the invokes, seconds from now.
		internal static void After(float seconds, Action action)
		{
			s_invokes.Add(new InvokeEntry { action = action, due = Time.time + seconds, frame = Time.frameCount });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			s_invokes.RemoveAll(e => e.owner != null && e.owner == owner && (method == null || e.method == method));
		}

		static void RunInvokes()
		{
			List<InvokeEntry> due = s_invokes.FindAll(e => e.frame < Time.frameCount && Time.time >= e.due);
			due.Sort((a, b) => a.due.CompareTo(b.due));
			foreach (InvokeEntry e in due)
			{
				if (!s_invokes.Remove(e))
					continue;
				if (e.action != null)
					e.action();
				else if (!e.owner.m_destroyed)
					CallByName(e.owner, e.method);
			}
		}

		// ----- destruction -----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			int frame = s_phase == Phase.Idle ? Time.frameCount + 1 : Time.frameCount;
			s_destroys.Add(new PendingDestroy { obj = obj, due = Time.time + Math.Max(0f, t), frame = frame });
		}

		static void RunDestroys()
		{
			while (true)
			{
				PendingDestroy next = s_destroys.Find(d => d.frame <= Time.frameCount && Time.time >= d.due);
				if (next == null)
					return;
				s_destroys.Remove(next);
				DestroyNow(next.obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed)
				return;
			if (obj is GameObject)
				DestroyGameObject((GameObject)obj);
			else if (obj is Transform)
				Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead.");
			else if (obj is Component)
				DestroyComponent((Component)obj);
			else
				obj.m_destroyed = true;
		}

		static void Subtree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.m_children)
				Subtree(child.gameObject, into);
		}

		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> all = new List<GameObject>();
			Subtree(go, all);
			foreach (GameObject g in all)
				foreach (Component c in g.m_components.ToArray())
					if (c is MonoBehaviour)
						Disable((MonoBehaviour)c);
			foreach (GameObject g in all)
				foreach (Component c in g.m_components.ToArray())
					if (c is MonoBehaviour && ((MonoBehaviour)c).m_awoken && !c.m_destroyed)
						Call((MonoBehaviour)c, "OnDestroy");

			all.Clear();
			Subtree(go, all);
			foreach (GameObject g in all)
			{
				foreach (Component c in g.m_components)
					Forget(c);
				g.m_destroyed = true;
				GameObject.s_all.Remove(g);
			}
			Transform parent = go.transform.parent;
			if (parent != null)
				parent.m_children.Remove(go.transform);
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Disable(mb);
				if (mb.m_awoken)
					Call(mb, "OnDestroy");
			}
			Forget(c);
			if (c.gameObject != null)
				c.gameObject.m_components.Remove(c);
		}

		static void Forget(Component c)
		{
			c.m_destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
				return;
			s_behaviours.Remove(mb);
			StopCoroutines(co => co.m_owner == mb);
			CancelInvokes(mb, null);
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; private set; } = 0.02f;

		internal static void Advance(float dt)
		{
			if (dt < 0f)
				throw new ArgumentOutOfRangeException("dt", "a frame cannot go back in time");
			frameCount++;
			deltaTime = dt;
			unscaledDeltaTime = dt;
			time += dt;
			realtimeSinceStartup += dt;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}
}
