using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Moves the last hurrah on when one of its phases has finished (HandleLastHurrahPhaseSignal,
	/// the finish signal of every LastHurrah* phase); ILastHurrah.nextPhase says where it goes:
	/// LastHurrahRenderItemPlacing: the next move becomes a special (LastHurrahHandleItemPlacingSignal);
	/// LastHurrahHandleItems: every special on the board is set off (hit, as a shot would) and goes
	///   off, with what it hits; with none left the last hurrah is over (HandleLastHurrahFinishedSignal);
	/// then LastHurrahScoring (what went scores), LastHurrahRenderFireworks (shown for the settings'
	/// lastHurrahFireworksAnimationDuration), LastHurrahCleanUp (what went is removed), and back to
	/// LastHurrahHandleItems for any special that is still on the board.
	/// Outside the last hurrah's phases the signal does nothing.
	/// </summary>
	public class HandleLastHurrahPhase : Command
	{
		[Inject]
		public IGamePhases phases { get; set; }

		[Inject]
		public ILastHurrah lastHurrah { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IEntityCache entityCache { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IAudioService audioService { get; set; }

		[Inject]
		public HitItemSignal hitItem { get; set; }

		[Inject]
		public LastHurrahHandleItemPlacingSignal placeNextItem { get; set; }

		[Inject]
		public HandleLastHurrahFinishedSignal lastHurrahFinished { get; set; }

		public override void Execute()
		{
			if (!IsLastHurrahPhase(phases.currentType))
			{
				return;
			}

			switch (lastHurrah.nextPhase)
			{
			case PhaseType.LastHurrahRenderItemPlacing:
				placeNextItem.Dispatch();
				break;
			case PhaseType.LastHurrahHandleItems:
				if (SetOffSpecials() == 0)
				{
					lastHurrahFinished.Dispatch();
					break;
				}
				Enter(PhaseType.LastHurrahHandleItems, PhaseType.LastHurrahScoring);
				break;
			case PhaseType.LastHurrahScoring:
				Enter(PhaseType.LastHurrahScoring, PhaseType.LastHurrahRenderFireworks);
				break;
			case PhaseType.LastHurrahRenderFireworks:
				AddFireworks();
				Enter(PhaseType.LastHurrahRenderFireworks, PhaseType.LastHurrahCleanUp);
				break;
			case PhaseType.LastHurrahCleanUp:
				Enter(PhaseType.LastHurrahCleanUp, PhaseType.LastHurrahHandleItems);
				break;
			}
		}

		private void Enter(PhaseType phase, PhaseType next)
		{
			lastHurrah.nextPhase = next;
			phases.Enter(phase);
		}

		/// <summary>
		/// Hits every armed special on the board (as CheckSwapping tells them apart: always
		/// swappable and activatable) that goes when it has gone off; the number hit.
		/// </summary>
		private int SetOffSpecials()
		{
			int count = 0;
			foreach (int index in board.allIndices)
			{
				Entity item = board.GetItemAt(LayerId.Items, index);
				if (item != null
					&& item.HasComponent(CId.ToActivateOnceOnHit)
					&& item.HasComponent(CId.AlwaysSwappable)
					&& item.HasComponent(CId.Activatable)
					&& item.HasComponent(CId.DissolveAfterActivation)
					&& !item.HasComponent(CId.ToBeRemoved))
				{
					hitItem.Dispatch(item, false);
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// The fireworks hold the phase; the entity that holds it is recycled by the clean-up
		/// that follows.
		/// </summary>
		private void AddFireworks()
		{
			Entity fireworks = entityCache.CreateEntity();
			fireworks.AddComponent<Delay>(CId.DelayFinishingPhase).delay = settings.lastHurrahFireworksAnimationDuration;
			fireworks.AddComponent(CId.Recycle);
			audioService.Play(AudioId.Fireworks, false);
		}

		private static bool IsLastHurrahPhase(PhaseType type)
		{
			switch (type)
			{
			case PhaseType.LastHurrahRenderItemPlacing:
			case PhaseType.LastHurrahHandleItems:
			case PhaseType.LastHurrahRenderFireworks:
			case PhaseType.LastHurrahScoring:
			case PhaseType.LastHurrahCleanUp:
				return true;
			default:
				return false;
			}
		}
	}
}
