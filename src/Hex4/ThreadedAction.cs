using System;
using System.Collections;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Runs an action and lets a coroutine wait for it: yield return
	/// StartCoroutine(action.WaitForComplete()). The action runs at once on the creating thread,
	/// since the context it builds (ContextView) binds objects that the frames then use; the wait
	/// ends on the next step. An exception from the action is logged and thrown again from
	/// WaitForComplete, so the coroutine that waits sees it.
	/// </summary>
	public class ThreadedAction
	{
		private readonly Exception _error;

		public bool isDone { get; private set; }

		public ThreadedAction(Action action)
		{
			try
			{
				if (action != null)
					action();
			}
			catch (Exception e)
			{
				_error = e;
				Log.Error("THREADED ACTION FAILED", e.ToString());
			}
			isDone = true;
		}

		public IEnumerator WaitForComplete()
		{
			while (!isDone)
				yield return null;
			if (_error != null)
				throw new InvalidOperationException("The threaded action failed: " + _error.Message, _error);
		}
	}
}
