using System;
using System.Collections.Generic;
using strange.extensions.signal.impl;
using Entitas;

namespace Alsanor.Hex4
{
	//Base signal, to be used when no parameter is passed.
	public class EmptySignal : Signal { }

	//Signal encapsulating everything that is generated on UnbindCrossContext. This allows listeners that trigger on different contexts to remove uneeded callbacks.
	public class UnbindCrossContextSignal : Signal { }

	//Signal used by any Mission Type that has more than one stage and need to clean stage data when advancing to the next stage.
	public class MissionStageCleanSignal : Signal { }

	//Signal to notify the Model that a mission was completed and should be removed from the current game.
	public class MissionDoneSignal : Signal<MissionVO> { }

	//Signal to notify a puzzle mission has been completed, update model accordingly.
	public class PuzzleMissionDoneSignal : Signal { }

	//Signal to notify the TurnChainStateMachine that a boost is being used.
	public class BoostInputSignal : Signal<IBoost, int, Signal> { }

	//Singal to notify the MatchGameView that the companion skill is used.
	public class CompanionSkilltInputSignal : Signal<int> { }

	//Signal to notify the Session Model that a common tutorial step has been completed.
	public class CommonTutorialSignal : Signal<string> { }

	//Signal to notify the Session Model that a advanced tutorial step has been completed.
	public class AdvanceTutorialSignal : Signal { }

	//Signal to notify the MatchGameTutorialModel that the Gem Swap tutorial step has been completed.
	public class TutorialGemSwapSignal : Signal { }

	//Signal to Show a common tutorial step.
	public class ShowCommonTutorialStepSignal : Signal<TutorialViewData> { }

	//Signal to hide the common tutorial overlay.
	public class HideCommonTutorialSignal : Signal { }

	//Signal to show the common tutorial instructions on some step.
	public class ShowTutorialStepSignal : Signal<TutorialViewData> { }

	//Signal to hide the tutorial overlay.
	public class HideTutorialSignal : Signal { }

	//Signal to Initialize an item that has an ItemComponent.
	public class InitItemSignal : Signal<Entity, string, int, InitItemOptionsVO> { }



	//Singal to notify the GridView to prepare for a hint.
	public class PrepareHintSignal : Signal	{ }

	//Singal to notify the GridView to reset and exit hinting state.
	public class ResetHintSignal : Signal	{ }

	//Signal to notify the view to add a view stack for a new item.
	public class AddNewItemStackSignal : Signal<int> { }

	//Signal to notify the view to initialize stacks and all the items of a board.
	public class InitBoardItemStackSignal : Signal<int, IDictionary<LayerId, Entity>, bool> { }

	//Signal to notify the view that the input component has been added so that it has its initial call of SetInputComponent.
	public class InitInputSignal : Signal { }

	//Signal to notify that an the given item had changed state returning to system and layer of its origin.
	public class ResetItemSignal : Signal<Entity> { }

	//Adds an Entitas.ViewComponent on the Markeplace. This triggers overriden methods on the GridMediator only when it is a marketplace.
	public class AddViewComponentSignal : Signal<ViewComponent, string> { }

	// Locks the drag and drop input triggered any time bubl crosses another bubl or goes through an icehole that was too small.
	public class LockBoardTapAndDrag : Signal<float> { }

	//Signal to notify an entity to add a touch collider
	public class AddTouchColliderSignal : Signal<float, float, int> { }

	//Notifies the HandleInput system that a drag motion was done and what the direction is.
	public class HandleDragInputSignal : Signal<PairData> { }

	//Notifies the HandleInput system that a tap happened in some index.
	public class HandleTapInputSignal : Signal<int> { }

	//Toggles the selection of a bubl on the MarketplacesHandleInput system.
	public class SetSelectionSignal : Signal<int, bool> { }

	//Move an item from indices position to another saving changes.
	public class MoveItemToSignal : Signal<Entity, int, float, bool> { }

	//Move an item from indices position to another saving changes, but delaying a little bit after a dissolution so as to calculate layer.
	public class DelayMoveItemToSignal : Signal<Entity, int, IMoveTime, bool> { }

	//Signal that reverts a swap back to it's orignal index.
	public class RevertSwappingSignal : Signal { }

	//Signal to find horizontal/vertical combos.
	public class FindCombosSignal : Signal<IList<Combo>, IList<int>, bool> { }

	//Signal to find possible moves.
	public class FindPossibleMovesSignal : Signal<IList<PossibleMove>, IList<int>, bool> { }

	//Signal to create a possible move.
	public class CreatePossibleMovesSignal : Signal<int, ReturnValue<int>> { }

	//Signal to process combos and create bombs for them if needed.
	public class ProcessCombosSignal : Signal<IList<Combo>> { }

	//Positions items that need to drop.
	public class HandleDroppingSignal : Signal<IList<Entity>> { }

	//Finds and dissolves all the combos on the board.
	public class FindAndDissolveCombosSignal : Signal<bool> { }

	//Signal for controlling the magneto movements.
	public class HandleMagnetoAnimationDoneSignal : Signal { }

	//Places an Entity as RemoveScoreComponent to be removed and process score in layers.
	public class RemoveAndScoreItemSignal : Signal<Entity, RemoveAndScoreItem.Options> { }

	//Dissolves the given Entity if it is an item and not a special bubl.
	public class DissolveItemSignal : Signal<Entity> { }

	//Checks for hits on the neighbors to an Entity.
	public class HitNeighborsSignal : Signal<IList<int>, bool> { }

	//Signal Controller to hit all layers of a position.
	public class HitAllLayersSignal : Signal<int, bool> { }

	//Checks for hits on all the neighbors to an Entity.
	public class HitItemSignal : Signal<Entity, bool> { }

	//Hits all colateral entities on a given index.
	public class HitCollateralSignal : Signal<int, bool> { }

	//Finds which colors are solvable.
	public class SolveColorsSignal : Signal<ReturnValue<ColorId>, List<int>> { }

	//Fires an action to the boss and a hit to chosen
	public class HitBossSignal : Signal<IList<int>, int, bool> { }

	//Spawns a special bubl based soley on color.
	public class SpawnItemOnColorsSignal : Signal<ReturnValue<ColorId>, string, List<int>, int> { }

   	//Drops random bubl to replece destroyed one 
	public class RefillGemSignal : Signal<Entity> {	}

	//Moves all the viral cells and climbers and re-dissolves and re-drops the space in grid.
	public class HandleViralSpreadingSignal : Signal { }

	//Handles climbers one by one as their animation complete.
	public class HandleClimbingSignal : Signal<ReturnValue<bool>> { }

	//Marks all HotAirBalloonComponents as SpawnClimbers.
	public class HandleSpawnClimberSignal : Signal { }

	//Checks the colors that climbers will be spawned with.
	public class CheckClimberColorsSignal : Signal<List<int>> { }

	//Initiates viral spreading.
	public class CheckForViralSpreadingSignal : Signal { }

	//Initiates when no possible moves are available.
	public class CheckCreatePossibleMovesSignal : Signal<ReturnValue<bool>, List<PossibleMove>> { }



	//Respawns what is left of the magnets.
	public class RespawnMagnetsSignal : Signal { }

	//Prepares the next move.
	public class PrepareNextMoveSignal : Signal { }

	//Start the next sweep wave, from top center to top sides and reaching ground.
	public class StartNextSweepSignal : Signal { }

	//Sweeps the colors as the wave is passing. If there are solvable colors, sweeps one color at a time.
	public class SweepNextColorSignal : Signal { }

	//Add all touches on finger array to the grid.
	public class AddTouchesSignal : Signal { }

	//Return string representation board color and layers for boss.
	public class SerializeBoardSignal : Signal<IDictionary<string, IDictionary<string, IList<string>>>> { }

	//Find solvable colors and return dictionary of color:indices.
	public class FindSolvableColorsSignal : Signal<IDictionary<ColorId, IList<int>>, bool> { }

	//Find activated items.
	public class FindActivatedSignal : Signal<IList<Entity>> { }

	//Activate Boss Action
	public class ActivateBossActionSignal : Signal<int> { }



	//Enters the control of the board to the TapNDrag system and releases from match loop
	public class EnterReceivingInputSignal : Signal	{ }

	//Ends turn and releases the lock on header when all has been done
	public class TurnEndSignal : Signal { }

	//Finishes all necessary system calls on returning to the input loop to continue matching
	public class EnterPrepareTurnSignal : Signal { }

	//Call system that manage refilling
	public class HandleRefillingSignal : Signal	{ }

	//Enters the drop items logic at the beginning of the turn
	public class RefillDropItemsSignal : Signal { }

	//Signal to enter the state for animating the refilling of gems.
	public class EnterRenderRefillingSignal : Signal { }

	//Signal for controlling the swapping in the grid.
	public class CheckSwappingSignal : Signal { }

	//Enter scoring state.
	public class EnterScoringSignal : Signal { }
}
