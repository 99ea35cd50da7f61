/*
 * Wires up app startup as two signal-bound command chains. The async chain binds cross-context
 * signals, app signals, models, commands and mediators. The sync chain binds services, refreshes
 * from config, initialises the user and runs the initial data sync.
 */
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;
using Alsanor.Services.SBS;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
	public class AppContext : Hex4Context
	{
		public AppContext(IContextView view) : base(view) { }

		public class FinishInitContextSignal : strange.extensions.signal.impl.Signal {}

		protected override void BindAsyncInitCommands()
		{
			BindAsyncInitContextSignal()
				.To<BindCrossContextSignalsFromApp>()
				.To<BindAppSignals>()
				.To<BindAppModels>()
				.To<BindAppCommands>()
				.To<BindAppMediators>();
		}

		protected override void BindSyncInitCommands()
		{
			BindSyncInitContextSignal()
				.To<BindServices>()
				.To<RefreshFromConfig>()
				.To<InitUser>()
				.To<InitialSyncData>();
			// InitApp is not part of either chain; it runs only when FinishInitContextSignal is
			// dispatched.
			commandBinder.Bind<FinishInitContextSignal>().To<InitApp>();
		}
	}
}
