using System;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Two first-in first-out queues of deferred calls: Add/ExecuteNext and, apart from them,
	/// AddTE/ExecuteNextTE. Nothing runs until its Execute method is called.
	/// </summary>
	public class CommandQueue : ICommandQueue
	{
		private readonly Queue<Action> _calls = new Queue<Action>();
		private readonly Queue<Action> _callsTE = new Queue<Action>();

		public void Add(Action commandCall)
		{
			_calls.Enqueue(commandCall);
		}

		public bool HasNext()
		{
			return _calls.Count > 0;
		}

		/// <summary>
		/// Takes the oldest call off the queue before running it, so a call may add the next one.
		/// An empty queue does nothing.
		/// </summary>
		public void ExecuteNext()
		{
			Run(_calls);
		}

		public void AddTE(Action commandCall)
		{
			_callsTE.Enqueue(commandCall);
		}

		public bool HasNextTE()
		{
			return _callsTE.Count > 0;
		}

		public void ExecuteNextTE()
		{
			Run(_callsTE);
		}

		private static void Run(Queue<Action> queue)
		{
			if (queue.Count == 0)
			{
				return;
			}
			Action call = queue.Dequeue();
			if (call != null)
			{
				call();
			}
		}
	}
}
