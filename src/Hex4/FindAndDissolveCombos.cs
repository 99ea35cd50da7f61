using System;
using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Looks at the whole board after it has changed (FindAndDissolveCombosSignal: true when the
	/// player's action led here, as after the magneto, false for the refilled board). Combos are
	/// set off (ProcessCombosSignal) and handled (EnterHandleItemsSignal); on a refilled board
	/// they are cascades, which the round counts. Without combos, items that are still to go off
	/// are handled first, and droppables that reached an exit are collected (HandleRefillingSignal);
	/// when nothing is left the move is over: the cascades go into the round's statistics, the
	/// passive skills may give a swap's move back, and HandleEndOfMoveSignal ends the move.
	/// </summary>
	public class FindAndDissolveCombos : Command
	{
		[Inject]
		public bool isPlayerAction { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public IRoundStats roundStats { get; set; }

		[Inject]
		public IPassiveSkillDataPerRound_Game passiveSkillDataPerRound_Game { get; set; }

		[Inject]
		public FindCombosSignal findCombos { get; set; }

		[Inject]
		public ProcessCombosSignal processCombos { get; set; }

		[Inject]
		public FindActivatedSignal findActivated { get; set; }

		[Inject]
		public EnterHandleItemsSignal enterHandleItems { get; set; }

		[Inject]
		public HandleRefillingSignal handleRefilling { get; set; }

		[Inject]
		public HandleEndOfMoveSignal handleEndOfMove { get; set; }

		[Inject]
		public HandleClimbingSignal handleClimbing { get; set; }

		[Inject]
		public IGamePhases phases { get; set; }

		public override void Execute()
		{
			var combos = new List<Combo>();
			findCombos.Dispatch(combos, board.allIndices, false);
			if (combos.Count > 0)
			{
				if (!isPlayerAction)
				{
					round.cascades += 1;
					roundStats.amountCascades += 1;
					roundStats.amountCascadesMax = Math.Max(roundStats.amountCascadesMax, round.cascades);
				}
				processCombos.Dispatch(combos);
				enterHandleItems.Dispatch();
				return;
			}

			var activated = new List<Entity>();
			findActivated.Dispatch(activated);
			if (activated.Count > 0)
			{
				enterHandleItems.Dispatch();
				return;
			}

			if (HasDroppableAtExit())
			{
				handleRefilling.Dispatch();
				return;
			}

			// Climbers climb once a move, when the board has settled; their moves are rendered
			// like a refill, which then looks for combos again.
			var didClimb = new ReturnValue<bool>();
			handleClimbing.Dispatch(didClimb);
			if (didClimb.value)
			{
				phases.Enter(PhaseType.RenderRefilling);
				return;
			}

			roundStats.cascadesHistory.Add(round.cascades);
			if (round.lastActionType == LastActionType.Swap)
			{
				passiveSkillDataPerRound_Game.FreezeMove(round, roundStats);
			}
			handleEndOfMove.Dispatch();
		}

		private bool HasDroppableAtExit()
		{
			foreach (int index in board.allIndices)
			{
				Entity item = board.GetItemAt(LayerId.Items, index);
				Entity field = board.GetItemAt(LayerId.Fields, index);
				if (item != null && field != null && item.HasComponent(CId.Droppable) && field.HasComponent(CId.Exit))
				{
					return true;
				}
			}
			return false;
		}
	}
}
