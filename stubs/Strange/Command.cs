// Stand-in for StrangeIoC (strange.extensions.command.impl): the command base class the game's commands extend.
using strange.extensions.command.api;
using strange.extensions.injector.api;

namespace strange.extensions.command.impl
{
	/// <summary>
	/// A unit of work that a signal runs. The command binder makes it, sets the two binders, fills its
	/// [Inject] members (the signal's values by their types first, then the context's bindings),
	/// runs its [PostConstruct] methods and calls Execute.
	/// Retain() inside Execute keeps the rest of the chain waiting until Release().
	/// </summary>
	public abstract class Command
	{
		internal CommandSequence sequence;
		internal bool executing;

		public IInjectionBinder injectionBinder { get; set; }
		public ICommandBinder commandBinder { get; set; }

		/// <summary>True between Retain() and Release().</summary>
		public bool retain { get; private set; }

		public virtual void Execute()
		{
		}

		public void Retain()
		{
			retain = true;
		}

		/// <summary>Ends a Retain(): the commands after this one in the chain run now.</summary>
		public void Release()
		{
			if (!retain) return;
			retain = false;
			CommandSequence running = sequence;
			// Released inside Execute: the chain just goes on when Execute returns.
			if (running != null && !executing) running.Released(this);
		}
	}
}
