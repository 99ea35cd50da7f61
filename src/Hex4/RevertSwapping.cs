using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Swaps back a swap that made nothing (RevertSwappingSignal): the two items of the move
	/// (ICurrentMove) return to their cells over the settings' snapBackDuration, the round counts
	/// an illegal move, the hint that the swap cleared is prepared again, and the board shows the
	/// way back (RenderSnappingBack) before it takes input again. No move is used.
	/// </summary>
	public class RevertSwapping : Command
	{
		[Inject]
		public ICurrentMove move { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IGamePhases phases { get; set; }

		[Inject]
		public MoveItemToSignal moveItemTo { get; set; }

		[Inject]
		public PrepareHintSignal prepareHint { get; set; }

		public override void Execute()
		{
			int origin = move.origin;
			int target = move.target;
			// The items stand swapped: the origin's item is at the target.
			Entity originItem = board.GetItemAt(LayerId.Items, target);
			Entity targetItem = board.GetItemAt(LayerId.Items, origin);
			AddSwappingEvent(originItem, board.GetDirection(target, origin));
			AddSwappingEvent(targetItem, board.GetDirection(origin, target));
			moveItemTo.Dispatch(originItem, origin, settings.snapBackDuration, false);
			moveItemTo.Dispatch(targetItem, target, settings.snapBackDuration, false);

			round.illegalMoves += 1;
			prepareHint.Dispatch();
			phases.Enter(PhaseType.RenderSnappingBack);
		}

		private static void AddSwappingEvent(Entity item, int direction)
		{
			if (item != null)
			{
				HandleDragInput.AddSwappingEvent(item, direction);
			}
		}
	}
}
