using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Runs actions on the main thread during the engine's frames: QueueOnMainThread may be
	/// called from any thread, and the action runs in a following Update, after delay seconds of
	/// game time when one is given. The component is created on first use (call Initialize on the
	/// main thread early to be safe) and survives scene loads. Actions run in the order queued;
	/// one that throws is logged and the rest still run.
	/// </summary>
	public class Loom : MonoBehaviour
	{
		private struct Entry
		{
			public Action action;
			public float delay;
			public float due;
		}

		private static readonly object _lock = new object();
		private static readonly List<Entry> _queued = new List<Entry>();
		private static Loom _instance;

		private readonly List<Entry> _delayed = new List<Entry>();
		private readonly List<Entry> _running = new List<Entry>();

		public static void Initialize()
		{
			lock (_lock)
			{
				if (_instance != null)
					return;
				GameObject go = new GameObject("Loom");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<Loom>();
			}
		}

		public static void QueueOnMainThread(Action action)
		{
			QueueOnMainThread(action, 0f);
		}

		public static void QueueOnMainThread(Action action, float delay)
		{
			if (action == null)
				return;
			Initialize();
			lock (_lock)
			{
				_queued.Add(new Entry { action = action, delay = delay });
			}
		}

		private void Update()
		{
			float now = Time.time;

			lock (_lock)
			{
				foreach (Entry entry in _queued)
				{
					Entry timed = entry;
					timed.due = now + Math.Max(0f, entry.delay);
					_delayed.Add(timed);
				}
				_queued.Clear();
			}

			_running.Clear();
			for (int i = 0; i < _delayed.Count; i++)
			{
				if (_delayed[i].due <= now)
				{
					_running.Add(_delayed[i]);
					_delayed.RemoveAt(i);
					i--;
				}
			}

			foreach (Entry entry in _running)
			{
				try
				{
					entry.action();
				}
				catch (Exception e)
				{
					Log.Error("LOOM : QUEUED ACTION FAILED", e.ToString());
				}
			}
			_running.Clear();
		}

		private void OnDestroy()
		{
			lock (_lock)
			{
				// The app ends with its Loom: what it has not taken yet is dropped with it.
				if (_instance == this)
				{
					_instance = null;
					_queued.Clear();
				}
			}
		}
	}
}
