/*
 * Runs after each move. It ends the combo, notifies the companion, asks for the winning check and
 * updates the round stats. HandleResult then chooses one outcome in order: a win, running out of
 * moves, a climber at the top, or continuing with a cascade message and the next move. When moves
 * run out, possible moves are searched first to decide the loss reason.
 */
using System.Collections.Generic;
using UnityEngine;
using Entitas;
using strange.extensions.command.impl;
using Alsanor;

namespace Alsanor.Hex4
{
	public class HandleEndOfMove : Command
	{
		[Inject]
		public CheckWinningConditionsSignal checkWinningConditions { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public ILocalizationService localizationService { get; set; }

		[Inject]
		public HandleWinSignal handleWin { get; set; }

		[Inject]
		public HandleLossSignal handleLoss { get; set; }

		[Inject]
		public PrepareNextMoveSignal prepareNextMove { get; set; } 

		[Inject]
		public UpdateRoundStatsSignal updateRoundStats { get; set; }

		[Inject]
		public MoveEndCompanionSignal moveEndCompanion { get; set; }

		[Inject]
		public UpdateGameUISignal updateGameUI { get; set; }

		[Inject]
		public IOverlayText overlayText { get; set; }

		[Inject]
		public IBoss boss { get; set; }

		[Inject]
		public IClimber climber { get; set; }

		[Inject]
		public SetCompanionCharacterAnimationSignal setCompanionCharacterAnimation { get; set; }

		[Inject]
		public FindPossibleMovesSignal findPossibleMoves { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public CheckCreatePossibleMovesSignal checkCreatePossibleMoves { get; set; } 

		[Inject]
		public CreatePossibleMovesSignal createPossibleMoves { get; set; } 

		[Inject]
		public ComboSignal comboSignal { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		public override void Execute()
		{
			comboSignal.Dispatch(-1);

			moveEndCompanion.Dispatch();

			ReturnValue<bool> ret = new ReturnValue<bool>(); 
			// The result is read from ret right after the dispatch, so the handler has to set it
			// during that call.
			checkWinningConditions.Dispatch(ret); 
			bool gameWon = ret.value;
			updateRoundStats.Dispatch (gameWon);

			// This is always false here, so the loss checks depend only on their own conditions.
			bool forceNextMove = false;

			HandleResult (gameWon, forceNextMove);
		}

		private void HandleResult(bool isGameWon, bool forceNextMove)
		{
			if (isGameWon)
			{
				handleWin.Dispatch();
				updateGameUI.Dispatch();

				setCompanionCharacterAnimation.Dispatch("combo",true);
			} else if (PlayerOutOfMoves() && !forceNextMove) {
				// out of moves screen
				List<PossibleMove> pos = new List<PossibleMove>();
				// Possible moves across every cell are gathered first; the check and create calls
				// below decide between a no-move-possible loss and an out-of-moves loss.
				findPossibleMoves.Dispatch(pos,board.allIndices,false);

				ReturnValue<bool> checkPossibleMoves = new ReturnValue<bool>();
				checkCreatePossibleMoves.Dispatch(checkPossibleMoves, pos);

				if (checkPossibleMoves.value){
					// When no possible moves were found, two pairings are requested; otherwise
					// one.
					int possiblePairings = pos.Count == 0? 2:1;

					ReturnValue<int> possibleCount = new ReturnValue<int>();
					createPossibleMoves.Dispatch(possiblePairings,possibleCount);
					round.createPossibleMove = false;

					// A loss for no possible move happens only when none could be created.
					// Otherwise the loss is for running out of moves.
					if(possibleCount.value == 0)
					{
						handleLoss.Dispatch(LossReasonId.NoMovePossible);
						uiState.defeatViewState.lossReason = LossReasonId.NoMovePossible;
					}
					else
					{
						handleLoss.Dispatch(LossReasonId.OutOfMoves);
						uiState.defeatViewState.lossReason = LossReasonId.OutOfMoves;
					}
				}else
				{
					handleLoss.Dispatch(LossReasonId.OutOfMoves);
					uiState.defeatViewState.lossReason = LossReasonId.OutOfMoves;
				}
				updateGameUI.Dispatch();
				setCompanionCharacterAnimation.Dispatch("aseru",true);
			} else if (climber.climbersReachedTop.Count > 0 && !forceNextMove)
			{
				handleLoss.Dispatch(LossReasonId.ClimberReachedTop);
				uiState.defeatViewState.lossReason = LossReasonId.ClimberReachedTop;
				updateGameUI.Dispatch();
				setCompanionCharacterAnimation.Dispatch("aseru",true);
			} else
			{
				HandleCascadeScoreMessage ();
				prepareNextMove.Dispatch ();
			}

		}

		/// <summary>
		/// Only levels with a positive move limit can run out, measured against the round's current
		/// limit. Example: a round limit of 20 with 20 moves made returns true.
		/// </summary>
		private bool PlayerOutOfMoves()
		{
			return level.maxMoves > 0 && !(round.moves < round.maxMoves);
		}

		/// <summary>
		/// Three to five cascades, six to nine, and ten or more each pick a different text, and
		/// fewer than three show nothing. The counter is reset to zero in every case.
		/// </summary>
		private void HandleCascadeScoreMessage()
		{
			int cascades = round.cascades;
			string message = null;
			if (cascades >= 3 && cascades <= 5)
			{
				message = localizationService.GetText("ui_cascadereward_3");
			}
			else if (cascades >= 6 && cascades <= 9)
			{
				message = localizationService.GetText("ui_cascadereward_4");
			}
			else if (cascades >= 10)
			{
				message = localizationService.GetText("ui_cascadereward_5");
			}
			if (!string.IsNullOrEmpty(message))
			{
				overlayText.Set(HintMessageType.Cascade, message);
			}
			round.cascades = 0;
		}
	}
}
