// Stand-in for StrangeIoC (strange.extensions.signal.impl): signals with ordered listeners, written from the game's calls.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
	/// <summary>
	/// A signal with its listeners in the order they were added. Dispatch calls each listener once;
	/// a listener removed during a dispatch is not called later in that dispatch, and one added
	/// during a dispatch is first called by the next dispatch. Adding a listener that is already
	/// there does nothing.
	/// The base listener (signal, values) is how a context's command binder follows a signal.
	/// </summary>
	public class BaseSignal
	{
		private class Entry
		{
			public Delegate listener;
			public Action<object[]> call;
			public bool once;
			public bool removed;
		}

		private readonly List<Entry> _entries = new List<Entry>();

		/// <summary>The declared types of the values Dispatch sends, in order.</summary>
		public virtual Type[] GetTypes()
		{
			return Type.EmptyTypes;
		}

		public void AddListener(Action<BaseSignal, object[]> listener)
		{
			Add(listener, values => listener(this, values), false);
		}

		public void RemoveListener(Action<BaseSignal, object[]> listener)
		{
			Remove(listener);
		}

		/// <summary>
		/// Dispatches values given as objects (null for none); their count and types must match
		/// GetTypes().
		/// </summary>
		public void Dispatch(object[] values)
		{
			Type[] types = GetTypes();
			values = values ?? new object[0];
			if (values.Length != types.Length)
			{
				throw new ArgumentException(GetType().Name + " carries " + types.Length + " values, got " + values.Length + ".");
			}
			for (int i = 0; i < types.Length; i++)
			{
				bool fits = values[i] == null
					? !types[i].IsValueType || Nullable.GetUnderlyingType(types[i]) != null
					: types[i].IsInstanceOfType(values[i]);
				if (!fits)
				{
					throw new ArgumentException(GetType().Name + " value " + i + " must be a " + types[i].Name + ".");
				}
			}
			Send(values);
		}

		protected void Add(Delegate listener, Action<object[]> call, bool once)
		{
			if (listener == null) throw new ArgumentNullException("listener");
			lock (_entries)
			{
				foreach (Entry entry in _entries)
				{
					if (entry.listener.Equals(listener)) return;
				}
				_entries.Add(new Entry { listener = listener, call = call, once = once });
			}
		}

		protected void Remove(Delegate listener)
		{
			if (listener == null) return;
			lock (_entries)
			{
				for (int i = 0; i < _entries.Count; i++)
				{
					if (_entries[i].listener.Equals(listener))
					{
						_entries[i].removed = true;
						_entries.RemoveAt(i);
						return;
					}
				}
			}
		}

		protected void Send(object[] values)
		{
			Entry[] snapshot;
			lock (_entries)
			{
				snapshot = _entries.ToArray();
			}
			foreach (Entry entry in snapshot)
			{
				if (entry.removed) continue;
				if (entry.once) Remove(entry.listener);
				entry.call(values);
			}
		}
	}

	public class Signal : BaseSignal
	{
		public void AddListener(Action listener) { Add(listener, v => listener(), false); }
		public void AddOnce(Action listener) { Add(listener, v => listener(), true); }
		public void RemoveListener(Action listener) { Remove(listener); }
		public void Dispatch() { Send(new object[0]); }
	}

	public class Signal<T> : BaseSignal
	{
		public override Type[] GetTypes() { return new[] { typeof(T) }; }
		public void AddListener(Action<T> listener) { Add(listener, v => listener((T)v[0]), false); }
		public void AddOnce(Action<T> listener) { Add(listener, v => listener((T)v[0]), true); }
		public void RemoveListener(Action<T> listener) { Remove(listener); }
		public void Dispatch(T value) { Send(new object[] { value }); }
	}

	public class Signal<T1, T2> : BaseSignal
	{
		public override Type[] GetTypes() { return new[] { typeof(T1), typeof(T2) }; }
		public void AddListener(Action<T1, T2> listener) { Add(listener, v => listener((T1)v[0], (T2)v[1]), false); }
		public void AddOnce(Action<T1, T2> listener) { Add(listener, v => listener((T1)v[0], (T2)v[1]), true); }
		public void RemoveListener(Action<T1, T2> listener) { Remove(listener); }
		public void Dispatch(T1 value1, T2 value2) { Send(new object[] { value1, value2 }); }
	}

	public class Signal<T1, T2, T3> : BaseSignal
	{
		public override Type[] GetTypes() { return new[] { typeof(T1), typeof(T2), typeof(T3) }; }
		public void AddListener(Action<T1, T2, T3> listener) { Add(listener, v => listener((T1)v[0], (T2)v[1], (T3)v[2]), false); }
		public void AddOnce(Action<T1, T2, T3> listener) { Add(listener, v => listener((T1)v[0], (T2)v[1], (T3)v[2]), true); }
		public void RemoveListener(Action<T1, T2, T3> listener) { Remove(listener); }
		public void Dispatch(T1 value1, T2 value2, T3 value3) { Send(new object[] { value1, value2, value3 }); }
	}

	public class Signal<T1, T2, T3, T4> : BaseSignal
	{
		public override Type[] GetTypes() { return new[] { typeof(T1), typeof(T2), typeof(T3), typeof(T4) }; }
		public void AddListener(Action<T1, T2, T3, T4> listener) { Add(listener, v => listener((T1)v[0], (T2)v[1], (T3)v[2], (T4)v[3]), false); }
		public void AddOnce(Action<T1, T2, T3, T4> listener) { Add(listener, v => listener((T1)v[0], (T2)v[1], (T3)v[2], (T4)v[3]), true); }
		public void RemoveListener(Action<T1, T2, T3, T4> listener) { Remove(listener); }
		public void Dispatch(T1 value1, T2 value2, T3 value3, T4 value4) { Send(new object[] { value1, value2, value3, value4 }); }
	}
}
