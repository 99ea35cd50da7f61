using strange.extensions.command.api;
using strange.extensions.context.impl;
using strange.extensions.signal.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Base of the game's four contexts. A context starts in two command chains:
	/// - Async init (BindAsyncInitCommands) runs in the constructor. ContextView builds the context
	///   inside a ThreadedAction, off the frame loop, so on a device this chain binds signals, models,
	///   commands and mediators and builds the board. The headless contexts do all their start-up
	///   here: after new HeadlessAppContext(view) returns, StartHeadlessApp has run.
	/// - Sync init (BindSyncInitCommands) is bound in the constructor too but runs only on
	///   StartSync(), which ContextView calls on the main thread once the context exists (services
	///   found in the scene, the user, the first data sync). The headless contexts leave it empty
	///   and their views never call it.
	/// The context binds itself (Hex4Context, IHex4Context) and its view (IContextView).
	/// </summary>
	public abstract class Hex4Context : Context, IHex4Context
	{
		public class AsyncInitContextSignal : Signal {}

		public class SyncInitContextSignal : Signal {}

		private bool _syncStarted;

		protected Hex4Context(IContextView view) : base(view)
		{
			injectionBinder.Bind<IContextView>().ToValue(view);
			injectionBinder.Bind<Hex4Context>().ToValue(this);
			injectionBinder.Bind<IHex4Context>().ToValue(this);

			BindAsyncInitCommands();
			BindSyncInitCommands();
			injectionBinder.GetInstance<AsyncInitContextSignal>().Dispatch();
		}

		/// <summary>
		/// Runs the sync init chain. It runs once; a second call throws.
		/// </summary>
		public void StartSync()
		{
			if (_syncStarted)
			{
				throw new System.InvalidOperationException(GetType().Name + ".StartSync was already called.");
			}
			_syncStarted = true;
			injectionBinder.GetInstance<SyncInitContextSignal>().Dispatch();
		}

		protected abstract void BindAsyncInitCommands();

		protected abstract void BindSyncInitCommands();

		/// <summary>
		/// The chain the constructor runs; add its commands with To, in the order they run.
		/// </summary>
		protected ICommandBinding BindAsyncInitContextSignal()
		{
			return commandBinder.Bind<AsyncInitContextSignal>();
		}

		/// <summary>
		/// The chain StartSync runs; add its commands with To, in the order they run.
		/// </summary>
		protected ICommandBinding BindSyncInitContextSignal()
		{
			return commandBinder.Bind<SyncInitContextSignal>();
		}
	}
}
