/*
 * Raises the round's move limit by the injected amount. When moves remain afterwards, the game
 * runs again: a paused game is set to resume at input, otherwise spreading is reset and the next
 * move is prepared. The UI always refreshes.
 */
using Alsanor.Utils;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Add Moves to the round
	/// </summary>
	public class AddMoves : Command
	{
		[Inject]
		public int movesAmount{ get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public IGamePhases phases { get; set; }

		[Inject]
		public PrepareNextMoveSignal prepareNextMove { get; set;}

		[Inject]
		public UpdateGameUISignal updateGameUI { get; set; }

		[Inject]
		public IViralSpread viralSpread { get; set; }

		[Inject]
		public SetCompanionCharacterAnimationSignal setCompanionCharacterAnimation { get; set;}

		[Inject]
		public ICompanion companion { get; set; }
		
		public override void Execute()
		{
			round.maxMoves += movesAmount;

			if(round.moves < round.maxMoves){
				round.gameMode = GameMode.Running;
				if(phases.currentType == PhaseType.Pausing){
					round.pausedPhase = PhaseType.ReceivingInput;
				}else{
                    viralSpread.isSpreading = false;
					prepareNextMove.Dispatch();
				}
			}
			updateGameUI.Dispatch();

			// A non-positive limit gives -1, which falls outside 1 to 5, so the animation is still
			// set. With a limit of 30 and 27 moves made, 3 remain and the method returns here.
			int movesLeft = round.maxMoves <= 0 ? -1 : round.maxMoves - round.moves;
			if(movesLeft <= 5 && movesLeft > 0)
				return;

			if (companion.state == CompanionState.Ready)
				setCompanionCharacterAnimation.Dispatch("skill", true);
			else
				setCompanionCharacterAnimation.Dispatch("idle", true);
		}
	}

}
