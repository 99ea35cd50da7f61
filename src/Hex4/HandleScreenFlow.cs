/*
 * Base for end-of-round commands. SwitchToPhase enters the phase, then sends a view event named
 * screen, "!", transition, such as "Game!Won". The event is skipped when either part is null.
 */
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	public abstract class HandleScreenFlow : Command
	{
		public const string GAME_SCREEN_ID = "Game";

		[Inject]
		public IGamePhases phases { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }

		protected void SwitchToPhase(PhaseType type, string screenId, string transitionId) {
			phases.Enter(type);
			if (screenId != null && transitionId != null) {
				managedViewEvent.Dispatch(screenId + "!" + transitionId);
			}
		}

	}
}
