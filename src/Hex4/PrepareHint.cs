using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Picks the move the board suggests to the player (PrepareHintSignal, when the board opens
	/// for input): of the possible moves the one whose combos hold the most items (the first of
	/// equal ones). It becomes the hint's suggested move, and the items of its combos (where they stand
	/// before the swap) become the hinted items, each with a Hint event for its view,
	/// which shows it once the player waits. A round that shows no hints only clears the old one.
	/// </summary>
	public class PrepareHint : Command
	{
		[Inject]
		public IHint hint { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public ResetHintSignal resetHint { get; set; }

		[Inject]
		public FindPossibleMovesSignal findPossibleMoves { get; set; }

		public override void Execute()
		{
			resetHint.Dispatch();
			if (!round.showHint)
			{
				return;
			}

			var possibleMoves = new List<PossibleMove>();
			findPossibleMoves.Dispatch(possibleMoves, board.allIndices, false);
			PossibleMove best = null;
			int bestSize = 0;
			foreach (PossibleMove possibleMove in possibleMoves)
			{
				int size = 0;
				foreach (Combo combo in possibleMove.resultingCombos)
				{
					size += combo.items.Count;
				}
				if (best == null || size > bestSize)
				{
					best = possibleMove;
					bestSize = size;
				}
			}
			if (best == null)
			{
				return;
			}

			hint.suggestedMove = best;
			// The combos are found with the two items swapped, so the item that makes a combo at
			// one of the two cells stands at the other one now.
			foreach (Combo combo in best.resultingCombos)
			{
				foreach (int index in combo.items)
				{
					AddHinted(Unswapped(best.move, index));
				}
			}
		}

		private static int Unswapped(Move move, int index)
		{
			if (index == move.origin)
			{
				return move.target;
			}
			return index == move.target ? move.origin : index;
		}

		private void AddHinted(int index)
		{
			Entity item = board.GetItemAt(LayerId.Items, index);
			if (item == null || hint.hintedItems.Contains(item))
			{
				return;
			}
			hint.hintedItems.Add(item);
			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event hintEvent = new ItemEvents.Event { id = ItemEventId.Hint };
			hintEvent.options["active"] = true;
			itemEvents.events.Add(hintEvent);
		}
	}
}
