// Stand-in for StrangeIoC (strange.extensions.context.impl): a small working context base with cross-context bindings, written from the game's calls.
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;

namespace strange.extensions.context.impl
{
	/// <summary>
	/// A context owns one injection binder and one command binder. The first context created is the
	/// root (firstContext); every context created while it lives joins it and shares its
	/// cross-context binder, so a CrossContext() binding made in any of them is seen by all.
	/// The constructor binds IInjectionBinder, ICommandBinder and IContext in the new context.
	/// Removing the root from itself (firstContext.RemoveContext(firstContext)) ends it: the next
	/// context created becomes a new root with no cross-context bindings.
	/// </summary>
	public class Context : IContext, ICrossContextCapable
	{
		private static readonly object _rootLock = new object();

		private readonly InjectionBinder _injectionBinder;
		private readonly List<Context> _children = new List<Context>();

		public static Context firstContext { get; private set; }

		public Context(object view)
		{
			contextView = view;

			InjectionBinder crossContextBinder;
			lock (_rootLock)
			{
				if (firstContext == null)
				{
					firstContext = this;
					crossContextBinder = new InjectionBinder("cross-context", null);
				}
				else
				{
					crossContextBinder = firstContext._injectionBinder.crossContextBinder;
					firstContext._children.Add(this);
				}
			}

			_injectionBinder = new InjectionBinder(GetType().Name, crossContextBinder);
			commandBinder = new CommandBinder(_injectionBinder);

			_injectionBinder.Bind<IInjectionBinder>().ToValue(_injectionBinder);
			_injectionBinder.Bind<ICommandBinder>().ToValue(commandBinder);
			_injectionBinder.Bind<IContext>().ToValue(this);
		}

		public object contextView { get; private set; }

		public IInjectionBinder injectionBinder { get { return _injectionBinder; } }

		protected ICommandBinder commandBinder { get; private set; }

		public object GetContextView()
		{
			return contextView;
		}

		/// <summary>
		/// Takes a context out of this root: its CrossContext bindings are withdrawn. Called with the
		/// root itself, it ends the root (see the class comment).
		/// </summary>
		public virtual void RemoveContext(IContext context)
		{
			Context removed = context as Context;
			if (removed == null) return;
			lock (_rootLock)
			{
				if (removed == this && firstContext == this)
				{
					firstContext = null;
				}
				else if (!_children.Remove(removed))
				{
					return;
				}
			}
			removed.OnRemove();
		}

		protected virtual void OnRemove()
		{
			_injectionBinder.UnpublishAll();
		}
	}
}
