/*
 * Declares a queue of Action calls through Add, HasNext and ExecuteNext, with a parallel trio
 * carrying the TE suffix.
 */
using System;

namespace Alsanor.Hex4{
	public interface ICommandQueue{
		void Add(Action commandCall);
		bool HasNext();
		void ExecuteNext();
		void AddTE(Action commandCall);
		bool HasNextTE();
		void ExecuteNextTE();
	}
}
