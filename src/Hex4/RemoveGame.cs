/*
 * Tears down the game context. RemoveGame marks the game unloaded, signals mission stage cleanup,
 * dispatches the cross-context unbind, removes every cached mediator and finally removes this
 * context from the first context. UnbindCrossContext detaches the command binder's ReactTo
 * listener from each cached cross-context signal, so those signals stop triggering commands bound
 * here.
 */
using UnityEngine;
using strange.extensions.command.impl;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4 {
	public class RemoveGame : Command {
		public RemoveGame() {}

		[Inject]
		public IMediatorCache mediators { get; set; }
		[Inject]
		public Hex4Context context { get; set; }
		[Inject]
		public UnbindCrossContextSignal unbindCrossContext { get; set; }
		[Inject]
		public IGame game { get; set; }
		[Inject]
		public MissionStageCleanSignal objClean { get; set; }

		public override void Execute() {
			game.loaded = false;
			objClean.Dispatch();
			unbindCrossContext.Dispatch();
			mediators.RemoveAll();
			global::strange.extensions.context.impl.Context.firstContext.RemoveContext(context);
		}
	}

	public class UnbindCrossContext : Command {
		public UnbindCrossContext() {}

		[Inject]
		public ICrossContextSignalCache crossContextSignalCache { get; set; }

		public override void Execute() {
			var signals = crossContextSignalCache.signals;
			foreach (var signal in signals) {
				signal.RemoveListener(commandBinder.ReactTo);
			}
		}
	}
}
