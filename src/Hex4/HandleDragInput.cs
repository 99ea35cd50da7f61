using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The player dragged from one cell to another (HandleDragInputSignal, from the board view).
	/// While the board takes input (ReceivingInput) a drag between two neighbouring cells whose
	/// items can be swapped starts a swap: a tapped selection and the hint are cleared, the move
	/// (ICurrentMove) is the cell dragged from and the cell dragged to, the two items trade places
	/// on the board and move there over the settings' snapInDuration, and the board shows the swap
	/// (RenderSnappingIn); when the swap has been shown CheckSwapping decides on it. Any other drag
	/// is ignored. While a boost or the companion waits for its target, the drag picks the cell
	/// it started on, as a tap does.
	/// </summary>
	public class HandleDragInput : Command
	{
		/// <summary>No cell selected by a tap (ICurrentMove.target).</summary>
		public const int NO_SELECTION = -2;

		[Inject]
		public PairData pair { get; set; }

		[Inject]
		public IGamePhases phases { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IItemHelper itemHelper { get; set; }

		[Inject]
		public ICurrentMove move { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IAudioService audioService { get; set; }

		[Inject]
		public HandleTapInputSignal handleTapInput { get; set; }

		[Inject]
		public SetSelectionSignal setSelection { get; set; }

		[Inject]
		public ResetHintSignal resetHint { get; set; }

		[Inject]
		public MoveItemToSignal moveItemTo { get; set; }

		public override void Execute()
		{
			if (pair == null)
			{
				return;
			}
			PhaseType phase = phases.currentType;
			if (phase == PhaseType.ActivatingBoost || phase == PhaseType.ActivatingCompanion)
			{
				handleTapInput.Dispatch(pair.first);
				return;
			}
			if (phase != PhaseType.ReceivingInput)
			{
				return;
			}

			int origin = pair.first;
			int target = pair.second;
			if (!board.IsOnBoard(origin) || !board.IsOnBoard(target) || !board.AreNeighbors(origin, target)
				|| !itemHelper.IsSwappable(origin) || !itemHelper.IsSwappable(target)
				|| IsInputBlocked(origin) || IsInputBlocked(target))
			{
				return;
			}

			if (move.target == HandleTapInput.SELECTED)
			{
				setSelection.Dispatch(move.origin, false);
			}
			resetHint.Dispatch();
			move.origin = origin;
			move.target = target;

			Entity originItem = board.GetItemAt(LayerId.Items, origin);
			Entity targetItem = board.GetItemAt(LayerId.Items, target);
			AddSwappingEvent(originItem, board.GetDirection(origin, target));
			AddSwappingEvent(targetItem, board.GetDirection(target, origin));
			moveItemTo.Dispatch(originItem, target, settings.snapInDuration, false);
			moveItemTo.Dispatch(targetItem, origin, settings.snapInDuration, false);
			audioService.Play(AudioId.Swap, true);

			phases.Enter(PhaseType.RenderSnappingIn);
		}

		/// <summary>A cell under an item that takes no input (a tutorial step's cover or blocker).</summary>
		private bool IsInputBlocked(int index)
		{
			foreach (Entity item in board.GetItemsAt(index))
			{
				if (item.HasComponent(CId.InputBlocking))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>Tells the item's view that it swaps towards the direction (RevertSwapping too).</summary>
		internal static void AddSwappingEvent(Entity item, int direction)
		{
			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event swapping = new ItemEvents.Event { id = ItemEventId.Swapping };
			swapping.options["direction"] = direction;
			itemEvents.events.Add(swapping);
		}
	}
}
