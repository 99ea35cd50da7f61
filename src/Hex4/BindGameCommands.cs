/*
 * Maps the game context's signals to the commands that run when each signal is dispatched, grouped
 * by concern into private methods that Execute calls in turn. Every binding goes through the local
 * Bind helper, which returns the command binder's binding so a call can chain To and Pooled. Most
 * bindings are pooled, so their command instances are reused across dispatches; a few stay
 * unpooled, and two signals each trigger a pair of commands. The commands bound here dispatch one
 * another's signals: PrepareNextMove, for example, drives refilling, move search, loss handling
 * and the turn end through signals bound below.
 */
using UnityEngine;
using strange.extensions.command.impl;
using Alsanor.Strange.Mediators;
using Alsanor.Hex4;

namespace Alsanor.Hex4 {
public class BindGameCommands : Command {

    /// <summary>
    /// All groups register together here, before game code dispatches these signals, since a signal
    /// only triggers a command once its binding exists.
    /// </summary>
    public override void Execute() {
        BindGeneralCommands();
        BindInitItemCommands();
        BindPhaseCommands();
        BindBoardCommands();
        BindScoreCommands();
        BindFlowCommands();
        BindCompanionCommands();
        BindLastHurrahCommands();
        BindBoostCommands();
        BindPassiveSkillCommands();
	}

    private void BindGeneralCommands() {
        // MediateView and UnbindCrossContext are left unpooled, so each dispatch builds a new
        // command instance instead of reusing one from the pool.
        Bind<MediateViewSignal>().To<MediateView>();
        Bind<UnbindCrossContextSignal>().To<UnbindCrossContext>();
        Bind<SerializeBoardSignal>().To<SerializeBoard>().Pooled();
        Bind<AdvanceTutorialSignal>().To<AdvanceTutorial>().Pooled();
        Bind<TutorialGemSwapSignal>().To<TutorialGemSwapHappend>().Pooled();
        // A second To on the same binding makes one dispatch of UpdateGameUISignal run both
        // UpdateMovesUI and UpdateScoreAndObjectivesUI; StartGame dispatches it once to set the
        // initial UI.
        Bind<UpdateGameUISignal>().To<UpdateMovesUI>().Pooled().To<UpdateScoreAndObjectivesUI>().Pooled();
        Bind<UpdateRoundStatsSignal>().To<UpdatedRoundStats>().Pooled();
    }

    private void BindInitItemCommands() {
        Bind<AddTouchesSignal>().To<AddTouches>().Pooled(); //the number of hits performed in this turn
        Bind<InitItemSignal>().To<InitItem>().Pooled();     //marks the gems as initialized(overlays see this marks)
        Bind<PrepareHintSignal>().To<PrepareHint>().Pooled();
        Bind<ResetHintSignal>().To<ResetHint>().Pooled();   //disables highlights on all gems
        Bind<ResetItemSignal>().To<ResetItem>().Pooled();   //disables items and keeps targets
    }

    private void BindPhaseCommands() {
        // StartGame dispatches EnterReceivingInputSignal to open the round, and PrepareNextMove
        // dispatches TurnEndSignal right after it enters the TurnEndActions phase.
        Bind<EnterReceivingInputSignal>().To<EnterReceivingInput>().Pooled();
        Bind<TurnEndSignal>().To<TurnEndCommand>().Pooled();
        Bind<EnterScoringSignal>().To<EnterScoring>().Pooled();
        Bind<EnterHandleItemsSignal>().To<EnterHandleItems>().Pooled();
        Bind<EnterRenderDissolvingSignal>().To<EnterDissolving>().Pooled();
        Bind<EnterCleanUpSignal>().To<EnterCleaningUp>().Pooled();
        Bind<EnterRenderRefillingSignal>().To<EnterRenderRefilling>().Pooled();
        Bind<CheckSwappingSignal>().To<CheckSwapping>().Pooled();
    }

    private void BindBoardCommands() {
        Bind<HandleRefillingSignal>().To<HandleRefilling>().Pooled();
        Bind<RefillDropItemsSignal>().To<RefillDropItems>().Pooled();
        Bind<AddNewItemStackSignal>().To<AddNewItemStack>().Pooled();
        Bind<InitBoardItemStackSignal>().To<InitBoardItemStack>().Pooled();
        // Tap and drag input are the only unpooled bindings in this group, so each input event
        // gets its own command instance.
        Bind<HandleTapInputSignal>().To<HandleTapInput>();
        Bind<HandleDragInputSignal>().To<HandleDragInput>();
        Bind<ApplyBrushSignal>().To<ApplyBrush>().Pooled();
        Bind<SetSelectionSignal>().To<SetSelection>().Pooled();
        Bind<MoveItemToSignal>().To<MoveItemTo>().Pooled();
        Bind<DelayMoveItemToSignal>().To<DelayMoveItemTo>().Pooled();
        Bind<FindCombosSignal>().To<FindCombos>().Pooled();             //whole combo search process
        // PrepareNextMove dispatches this with a new empty list and reads its Count right after,
        // so FindPossibleMoves has to fill that list during the dispatch.
        Bind<FindPossibleMovesSignal>().To<FindPossibleMoves>().Pooled();
        // CreatePossibleMoves receives how many moves to create and a ReturnValue<int> to write
        // back; PrepareNextMove treats a written value of 0 as a loss.
        Bind<CreatePossibleMovesSignal>().To<CreatePossibleMoves>().Pooled();
        Bind<ProcessCombosSignal>().To<ProcessCombos>().Pooled();       //executes combos
        Bind<FindAndDissolveCombosSignal>().To<FindAndDissolveCombos>().Pooled();
        Bind<HitNeighborsSignal>().To<HitNeighbors>().Pooled();
        Bind<HitAllLayersSignal>().To<HitAllLayers>().Pooled();
        Bind<HitItemSignal>().To<HitItem>().Pooled();
        Bind<HitCollateralSignal>().To<HitCollateral>().Pooled();
        Bind<HitBossSignal>().To<HitBoss>().Pooled();
        Bind<ActivateBossActionSignal>().To<ActivateBossAction>().Pooled();
        Bind<RemoveAndScoreItemSignal>().To<RemoveAndScoreItem>().Pooled();
        Bind<DissolveItemSignal>().To<DissolveItem>().Pooled();
        Bind<FindSolvableColorsSignal>().To<FindSolvableColors>().Pooled();
        Bind<FindActivatedSignal>().To<FindActivated>().Pooled();
        Bind<RevertSwappingSignal>().To<RevertSwapping>().Pooled();
        // Both RefillGem and CleanUpLeakedComponents run for every RefillGemSignal dispatch.
        Bind<RefillGemSignal>().To<RefillGem>().Pooled().To<CleanUpLeakedComponents>().Pooled();
        // PrepareNextMove either finishes viral spreading, runs one boss action from the boss
        // pattern, or spawns magnets, climbers and rotates cannons before searching for moves.
        Bind<PrepareNextMoveSignal>().To<PrepareNextMove>().Pooled();
        Bind<StartNextSweepSignal>().To<StartNextSweep>().Pooled();
        Bind<SweepNextColorSignal>().To<SweepNextColor>().Pooled();
        Bind<HandleViralSpreadingSignal>().To<HandleViralSpreading>().Pooled();
        Bind<HandleClimbingSignal>().To<HandleClimbing>().Pooled();
        Bind<HandleSpawnClimberSignal>().To<HandleSpawnClimber>().Pooled();
        Bind<CheckClimberColorsSignal>().To<CheckClimberColors>().Pooled();
        Bind<CheckCreatePossibleMovesSignal>().To<CheckCreatePossibleMoves>().Pooled();
        // Signal and command names differ in some bindings, such as this one and
        // RespawnMagnetsSignal to ReactivateMagnets below, so trace a dispatch by its signal type.
        Bind<HandleDroppingSignal>().To<HandleDroppable>().Pooled();
        Bind<CheckForViralSpreadingSignal>().To<CheckForViralSpreading>().Pooled();
        Bind<RespawnMagnetsSignal>().To<ReactivateMagnets>().Pooled();
        Bind<SolveColorsSignal>().To<SolveColors>().Pooled();
        Bind<ShowLightningBoltEffectSignal>().To<ShowLightningBoltEffect>().Pooled();
        Bind<SpawnItemOnColorsSignal>().To<SpawnItemOnColors>().Pooled();
        Bind<MoveBossSignal>().To<MoveBoss>().Pooled();
        Bind<FindGemClustersSignal>().To<FindGemClusters>().Pooled();
        Bind<AdjustColorSpawningPercentagesSignal>().To<AdjustColorSpawningPercentages>().Pooled();
        Bind<HandleMagnetoAnimationDoneSignal>().To<HandleMagnetoAnimationDone>().Pooled();
        Bind<RotateCannonsSignal>().To<RotateCannons>().Pooled();
        Bind<HitWheelSignal>().To<HitWheel>().Pooled();
        Bind<SpawnItemSignal>().To<SpawnItem>().Pooled();
    }

    private void BindScoreCommands() {
        Bind<ScoreComboSignal>().To<ScoreCombo>().Pooled();
        Bind<ScoreItemHitsSignal>().To<ScoreItemHits>().Pooled();
        // Winning checks and score texts share this group with combo and hit scoring.
        Bind<CheckWinningConditionsSignal>().To<CheckWinningConditions>().Pooled();
        Bind<AddScoreTextsSignal>().To<AddScoreTexts>().Pooled();
    }

    private void BindFlowCommands() {
        Bind<HandleEndOfMoveSignal>().To<HandleEndOfMove>().Pooled();
        Bind<HandleWinSignal>().To<HandleWin>().Pooled();
        // HandleLoss receives a LossReasonId; PrepareNextMove sends NoMovePossible when
        // CreatePossibleMoves generated no moves at all.
        Bind<HandleLossSignal>().To<HandleLoss>().Pooled();
        Bind<HandleLastHurrahFinishedSignal>().To<HandleLastHurrahFinished>().Pooled();
        // InitInput switches the round from Init to Running on its first run and advances the
        // tutorial on later runs; StartGame and PrepareNextMove both dispatch it.
        Bind<InitInputSignal>().To<InitInput>().Pooled();
    }

    private void BindCompanionCommands() {
        Bind<SetNewCompanionColorSignal>().To<SetNewCompanionColor>().Pooled();
        Bind<MarkCompanionTargetsSignal>().To<MarkCompanionTargets>().Pooled();
        Bind<ResetCompanionTargetsSignal>().To<ResetCompanionTargets>().Pooled();
    }

    private void BindLastHurrahCommands() {
        Bind<HandleLastHurrahPhaseSignal>().To<HandleLastHurrahPhase>().Pooled();
        // The same LastHurrahHandleItemPlacing command is also bound to StartLastHurrahSignal in
        // BindCrossContextToGame, so either signal runs it; that other binding is not pooled.
        Bind<LastHurrahHandleItemPlacingSignal>().To<LastHurrahHandleItemPlacing>().Pooled();
    }

    /// <summary>
    /// Boosts are split into Activate, Handle and Accept steps where all three are bound; hailstorm
    /// and gem sort have only their later steps bound in this method.
    /// </summary>
    private void BindBoostCommands() {
        //Basic
        Bind<ActivateTileClearBoostSignal>().To<ActivateTileClearBoost>().Pooled();
        Bind<HandleTileClearBoostSignal>().To<HandleTileClearBoost>().Pooled();
        Bind<AcceptTileClearBoostSignal>().To<AcceptTileClearBoost>().Pooled();

        Bind<HandleHailstormBoostSignal>().To<HandleHailstormBoost>().Pooled();
        Bind<AcceptHailstormBoostSignal>().To<AcceptHailstormBoost>().Pooled();

        Bind<ActivateItemSwapBoostSignal>().To<ActivateItemSwapBoost>().Pooled();
        Bind<HandleItemSwapBoostSignal>().To<HandleItemSwapBoost>().Pooled();
        Bind<AcceptItemSwapBoostSignal>().To<AcceptItemSwapBoost>().Pooled();

        Bind<HandleGemSortBoostSignal>().To<HandleGemSortBoost>().Pooled();

        // ActivateBoostWithoutInput and ResetBoostSelection are shared by the boost kinds above
        // rather than tied to one of them.
        Bind<ActivateBoostWithoutInputSignal>().To<ActivateBoostWithoutInput>().Pooled();
        Bind<ResetBoostSelectionSignal>().To<ResetBoostSelection>().Pooled();


        //Companion
        Bind<ActivateBoostCompanionTypeSignal>().To<ActivateBoostCompanionType>().Pooled();
        // The companion-type boost uses the same Activate, Handle and Accept split as the basic
        // boosts.
        Bind<HandleCompanionTypeBoostSignal>().To<HandleCompanionTypeBoost>().Pooled();
        Bind<AcceptCompanionTypeBoostSignal>().To<AcceptCompanionTypeBoost>().Pooled();

        // Each companion effect below has its own signal and command pair; signal names often drop
        // the Companion suffix or shorten the command's suffix letters, so match the exact types
        // when adding one.
        Bind<BoostMarkCompanionTargetsSignal>().To<BoostMarkCompanionTargets>().Pooled();
        Bind<BoostActivateBombSignal>().To<BoostActivateBombCompanion>().Pooled();
        Bind<BoostActivateCannonRSignal>().To<BoostActivateCannonCompanion_R>().Pooled();
        Bind<BoostActivateCrossLineSignal>().To<BoostActivateCrossLineCompanion>().Pooled();
        Bind<BoostActivateDoubleBombSignal>().To<BoostActivateDoubleBombCompanion>().Pooled();
        Bind<BoostActivateForceBombSignal>().To<BoostActivateForceBombCompanion>().Pooled();
        Bind<BoostActivateForceRowBulletSignal>().To<BoostActivateForceRowBulletCompanion>().Pooled();
        Bind<BoostActivateLineSignal>().To<BoostActivateLineCompanion>().Pooled();
        Bind<BoostReplaceBombSignal>().To<BoostReplaceBombCompanion>().Pooled();
        Bind<BoostReplaceBombRSSignal>().To<BoostReplaceBombCompanion_RS>().Pooled();
        Bind<BoostReplaceClimberSignal>().To<BoostReplaceClimberCompanion>().Pooled();
        Bind<BoostReplaceCrossLineSignal>().To<BoostReplaceCrossLineCompanion>().Pooled();
        Bind<BoostReplaceDoubleBombSignal>().To<BoostReplaceDoubleBombCompanion>().Pooled();
        Bind<BoostReplaceLineSignal>().To<BoostReplaceLineCompanion>().Pooled();
        Bind<BoostReplaceLineRSSignal>().To<BoostReplaceLineCompanion_RS>().Pooled();
        Bind<BoostReplaceLineSSignal>().To<BoostReplaceLineCompanion_S>().Pooled();
        Bind<BoostReplaceRainBombSignal>().To<BoostReplaceRainBombCompanion>().Pooled();
        Bind<BoostReplaceRainBombRSignal>().To<BoostReplaceRainBombCompanion_R>().Pooled();
        Bind<BoostReplaceTriLineSignal>().To<BoostReplaceTriLineCompanion>().Pooled();
        Bind<BoostDissolveDirtSignal>().To<BoostDissolveDirtCompanion>().Pooled();
        Bind<BoostDissolveViralSignal>().To<BoostDissolveViralCompanion>().Pooled();
        Bind<BoostActivateCannonSignal>().To<BoostActivateCannonCompanion>().Pooled();
        Bind<BoostActivateAllBombSignal>().To<BoostActivateAllBobmCompanion>().Pooled();
        Bind<BoostDissolveCageSignal>().To<BoostDissolveCageCompanion>().Pooled();
        Bind<BoostChangeAllColorSignal>().To<BoostChangeAllColorCompanion>().Pooled();
        Bind<BoostChangeColorSignal>().To<BoostColorChangerCompanion>().Pooled();
        Bind<BoostInstaBombSignal>().To<BoostActivateInstaBombCompanion>().Pooled();
        Bind<BoostActivateBombClassicSignal>().To<BoostActivateBombClassicCompanion>().Pooled();
        Bind<BoostActivateStarDroidSignal>().To<BoostActivateStarDroidCompanion>().Pooled();
        Bind<BoostActivateColorCollectSignal>().To<BoostActivateColorCollectCompanion>().Pooled();
        Bind<BoostActivateMagnetoSignal>().To<BoostActivateMagnetoCompanion>().Pooled();
        Bind<BoostActivateColumnBursterSignal>().To<BoostActivateColumnBursterCompanion>().Pooled();
        Bind<BoostActivateRowBursterSignal>().To<BoostActivateRowBursterCompanion>().Pooled();
        Bind<BoostActivateColorLimiterSignal>().To<BoostActivateColorLimiterCompanion>().Pooled();
        Bind<BoostActivateMatchoSignal>().To<BoostActivateMatchoCompanion>().Pooled();
        Bind<BoostActivateSnakeSignal>().To<BoostActivateSnakeCompanion>().Pooled();

        // The post-swap and charge bindings close the companion list and differ from their signal
        // names as well.
        Bind<BoostPostSwapCompanionSignal>().To<BoostPostSwapBombCompanion>().Pooled();
        Bind<BoostCompanionChargeSignal>().To<BoostActivateCompanionCharge>().Pooled();
    }

    private void BindPassiveSkillCommands() {
        // Passive skill item changes run through this one binding; StartGame dispatches it once at
        // round start.
        Bind<PassiveSkillModifyItemSignal>().To<PassiveSkillModifyItem>().Pooled();
    }

    /// <summary>
    /// Returning the binding, not void, lets each call chain To several times and add Pooled per
    /// command.
    /// </summary>
    private strange.extensions.command.api.ICommandBinding Bind<T>() {
        return commandBinder.Bind<T>();
    }
}

} // namespace end.
