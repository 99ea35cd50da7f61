// Stand-in for StrangeIoC (strange.extensions.command.api): the signal-to-command binding interfaces the game calls.
using System;
using strange.extensions.signal.impl;

namespace strange.extensions.command.api
{
	/// <summary>
	/// One context's map from signal types to command chains. Bind makes the context's signal
	/// instance (binding it as a singleton in the context's injection binder when nothing is bound
	/// to it yet) and listens to it with ReactTo.
	/// </summary>
	public interface ICommandBinder
	{
		/// <summary>Returns this binder's binding for the signal type, creating it when there is none.</summary>
		ICommandBinding Bind<TSignal>();
		ICommandBinding Bind(Type signalType);

		/// <summary>
		/// The listener this binder adds to every bound signal: runs the chain bound to the
		/// signal's type. Removing it from a signal stops this context from reacting to it.
		/// </summary>
		void ReactTo(BaseSignal signal, object[] values);
	}

	public interface ICommandBinding
	{
		Type key { get; }

		/// <summary>Adds a command at the end of the chain; commands run in the order added.</summary>
		ICommandBinding To<TCommand>();
		ICommandBinding To(Type commandType);

		/// <summary>Keeps finished command objects and reuses them on later dispatches (re-injected each time).</summary>
		ICommandBinding Pooled();
	}
}
