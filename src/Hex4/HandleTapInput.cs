using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The player tapped a cell (HandleTapInputSignal, from the board view). While the board
	/// takes input (ReceivingInput) a tap selects a gem that can be swapped (ICurrentMove: the
	/// cell as origin, target SELECTED) and shows it; a tap on the selected gem takes the
	/// selection back, and a tap on a neighbour of it swaps the two, as a drag from the selected
	/// cell would; a tap elsewhere selects that cell instead, or nothing. While the tutorial's step
	/// waits for a touch (touchToContinue) a tap only moves the tutorial on (AdvanceTutorialSignal)
	/// and makes no move. While a boost waits for its cells (ActivatingBoost) the tap is the boost's
	/// input, handed to the boost bubble (BoostInputSignal), which then advances the tutorial; while
	/// the companion waits for its target (ActivatingCompanion) it is the companion's
	/// (CompanionSkilltInputSignal). Other phases take no taps. While the level editor takes
	/// input, a tap applies its brush (ApplyBrushSignal) in any phase.
	/// </summary>
	public class HandleTapInput : Command
	{
		/// <summary>ICurrentMove.target while the origin is a gem selected by a tap.</summary>
		public const int SELECTED = -1;

		[Inject]
		public int index { get; set; }

		[Inject]
		public IGamePhases phases { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IItemHelper itemHelper { get; set; }

		[Inject]
		public ICurrentMove move { get; set; }

		[Inject]
		public IBoost boost { get; set; }

		[Inject]
		public BoostInputSignal boostInput { get; set; }

		[Inject]
		public AdvanceTutorialSignal advanceTutorial { get; set; }

		[Inject]
		public CompanionSkilltInputSignal companionSkillInput { get; set; }

		[Inject]
		public ITutorial tutorial { get; set; }

		[Inject]
		public SetSelectionSignal setSelection { get; set; }

		[Inject]
		public HandleDragInputSignal handleDragInput { get; set; }

		[Inject]
		public ILevelEditor levelEditor { get; set; }

		[Inject]
		public ApplyBrushSignal applyBrush { get; set; }

		public override void Execute()
		{
			if (levelEditor.isActive)
			{
				applyBrush.Dispatch(index);
				return;
			}
			switch (phases.currentType)
			{
			case PhaseType.ActivatingBoost:
				if (board.IsOnBoard(index))
				{
					boostInput.Dispatch(boost, index, advanceTutorial);
				}
				return;
			case PhaseType.ActivatingCompanion:
				if (board.IsOnBoard(index))
				{
					companionSkillInput.Dispatch(index);
				}
				return;
			case PhaseType.ReceivingInput:
				if (tutorial.touchToContinue)
				{
					advanceTutorial.Dispatch();
					return;
				}
				break;
			default:
				return;
			}

			bool hasSelection = move.target == SELECTED && board.IsOnBoard(move.origin);
			if (hasSelection)
			{
				int selected = move.origin;
				Deselect();
				if (selected == index)
				{
					return;
				}
				if (board.AreNeighbors(selected, index))
				{
					handleDragInput.Dispatch(new PairData(selected, index));
					return;
				}
			}
			if (board.IsOnBoard(index) && itemHelper.IsSwappable(index))
			{
				move.origin = index;
				move.target = SELECTED;
				setSelection.Dispatch(index, true);
			}
		}

		private void Deselect()
		{
			setSelection.Dispatch(move.origin, false);
			move.target = HandleDragInput.NO_SELECTION;
		}
	}
}
