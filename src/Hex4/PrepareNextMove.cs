using strange.extensions.command.impl;
using System.Collections.Generic;
using Alsanor.Hex4;

namespace Alsanor.Hex4 {

/// <summary>
/// Runs between moves: finishes viral spreading first, then one boss action, and only then refills
/// the board and looks for moves.
/// </summary>
public class PrepareNextMove : Command {
    [Inject] public IRound round { set; get; }
	[Inject] public IBoard board { set; get; }
    [Inject] public IRoundStats roundStats { set; get; }
    [Inject] public IViralSpread viralSpread { set; get; }
    [Inject] public RefillDropItemsSignal handleRefillDroppables { set; get; }
    [Inject] public HandleViralSpreadingSignal handleViralSpreading { set; get; }
    [Inject] public FindPossibleMovesSignal findPossibleMoves { set; get; }
    [Inject] public CheckForViralSpreadingSignal checkForViralSpreading { set; get; }
    [Inject] public IGamePhases phases { set; get; }
    [Inject] public InitInputSignal initInput { set; get; }
    [Inject] public CreatePossibleMovesSignal createPossibleMoves { set; get; }
    [Inject] public HandleLossSignal handleLoss { set; get; }
    [Inject] public RespawnMagnetsSignal respawnMagnets { set; get; }
    [Inject] public HandleSpawnClimberSignal handleSpawnClimber { set; get; }
    [Inject] public IBoss boss { set; get; }
    [Inject] public MoveBossSignal moveBoss { set; get; }
    [Inject] public ActivateBossActionSignal activateBossAction { set; get; }
    [Inject] public CheckCreatePossibleMovesSignal checkCreatePossibleMoves { set; get; }
    [Inject] public RotateCannonsSignal rotateCannons { set; get; }
    [Inject] public TurnEndSignal turnEndSignal { set; get; }
	
	public override void Execute() {

		// Each branch returns without preparing a move, so this command has to be dispatched again
		// to reach the next step.
		if (viralSpread.isSpreading) {// finish all viral spreading, so no move shuffles are possible
			handleViralSpreading.Dispatch();
		}
		else if (ShouldExecuteBossAction()) { // doublecheck, to be more safe
			// Set before dispatching so that a re-entry of this command cannot fire the same
			// action twice.
			boss.executedAction = true;  // we need to do that only once at GameMode::PreAction
            if (!string.IsNullOrEmpty(boss.currentBossData.pattern)) {
                // The pattern is cycled one character per turn; for example with pattern "AXM" the
                // index goes 0, 1, 2, 0.
                char dir = boss.currentBossData.pattern[boss.currentActionIndex];
                // Letters A to L map to action indices 0 to 11; X sends -1, M moves the boss, any
                // other character only advances the index.
                if (dir >=  'A' && dir < 'M') {
                    //explode char dir - 'A'
                    activateBossAction.Dispatch(dir - 'A');
                }
                else if (dir == 'X') {
                    //Heavy Cloud Attack
                    activateBossAction.Dispatch(-1);
                }
                else if (dir == 'M') {
                    //Move
                    moveBoss.Dispatch();
                }
                //update index
                boss.currentActionIndex = (boss.currentActionIndex + 1) % boss.currentBossData.pattern.Length;
            }
		}
		else { 
            //first spawn all new magnets ready
            respawnMagnets.Dispatch();
            handleSpawnClimber.Dispatch();
            rotateCannons.Dispatch();
            PrepareMove();
		}
    }

    private bool ShouldExecuteBossAction() {
        return boss.currentBoss != null 
            && round.lastActionType == LastActionType.Swap  //previous move was a normal move 
            && !boss.executedAction                         //action wasn't executed before! (this is a case, when the top state in GamePhases is PreAction, that we should execute it once)
            && !boss.isStunned;
    }

    /// <summary>
    /// Refills before searching, so the move search sees the refilled dropping gems.
    /// </summary>
    void PrepareMove() {

        handleRefillDroppables.Dispatch(); //refill the hexgems in dropping

        List<PossibleMove> possibleMoves = new List<PossibleMove>();
        findPossibleMoves.Dispatch(possibleMoves, board.allIndices, false);
        if (round.createPossibleMove) { //for debugging only    
            roundStats.possibleMovesHistory.Add(possibleMoves.Count);
        }

        // Only reached with zero moves, so movesToCreate is always 2 and the single-move counter
        // is never increased here.
        if (possibleMoves.Count == 0) {

            //choose correct type of create possible moves command
            int movesToCreate = possibleMoves.Count != 0 ? 1 : 2;
            //create the moves
            ReturnValue<int> generatedMovesCount = new ReturnValue<int>();
            createPossibleMoves.Dispatch(movesToCreate, generatedMovesCount);

            round.createPossibleMove = false;
            if (movesToCreate == 1) {
                roundStats.singleMovesCreated += 1;
            } else {
                roundStats.doubleMovesCreated += 1;
            }
            
            //no way even with any additions-> LOOSE
            if (generatedMovesCount.value == 0) {
                handleLoss.Dispatch(LossReasonId.NoMovePossible);
            }
            else {
                phases.Enter(PhaseType.RenderResultingBoard);
            }
        } else {
            // Viral spreading is checked before input opens so the spread is seen in the next
            // pass.
            checkForViralSpreading.Dispatch();
            initInput.Dispatch();
            phases.Enter(PhaseType.TurnEndActions);
			turnEndSignal.Dispatch();
        }


	}
}

} // namespace end.
