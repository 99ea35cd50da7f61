using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Services
{
	/// <summary>
	/// The SDK's hand-over to the main thread: Dispatch may be called from any thread and the
	/// action runs in the next Update of the dispatcher's object, in order. Init creates that
	/// object and must run on the main thread (LoadingHandler calls it first); a Dispatch before
	/// Init creates it then. The backend clients settle their promises through it, so their
	/// callbacks run in the frames.
	/// </summary>
	public class MainThreadDispatcher : MonoBehaviour
	{
		private static readonly object _lock = new object();
		private static readonly List<Action> _queue = new List<Action>();
		private static MainThreadDispatcher _instance;

		private readonly List<Action> _running = new List<Action>();

		public static void Init()
		{
			lock (_lock)
			{
				if (_instance != null)
					return;
				GameObject go = new GameObject("MainThreadDispatcher");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<MainThreadDispatcher>();
			}
		}

		public static void Dispatch(Action action)
		{
			if (action == null)
				return;
			Init();
			lock (_lock)
			{
				_queue.Add(action);
			}
		}

		private void Update()
		{
			lock (_lock)
			{
				_running.AddRange(_queue);
				_queue.Clear();
			}
			foreach (Action action in _running)
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					Debug.LogError("[ERROR] MainThreadDispatcher: dispatched action failed: " + e);
				}
			}
			_running.Clear();
		}

		private void OnDestroy()
		{
			lock (_lock)
			{
				if (_instance == this)
					_instance = null;
			}
		}
	}
}
