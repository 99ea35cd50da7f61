using strange.extensions.signal.impl;
using System.Collections.Generic;

namespace Alsanor.Hex4
{

	public class StartGameSignal: Signal{}

    public class RefreshFromConfigSignal : Signal {}

	public class CheckLevelsForSanitySignal : Signal{}

	public class PlayUIAnimationSignal : Signal<UIAnimationID> {}

	public class DelayScreenFlow : Signal<string> {}

	// Signals to control the game state of the current game context.
	public class ResumeGameSignal: Signal{}
	public class CancelGameSignal:Signal{}
    public class RestartLevelSignal : Signal<string>{}
    public class PauseGameSignal:Signal{}
    public class RemoveGameSignal:Signal{}
    public class GameLoadedSignal:Signal{}
    public class GameStartedSignal:Signal{}

    public class MovesUpdatedSignal : Signal<int> { }

    /// <summary>
    /// Update and both Init signals share one payload shape, so one listener method can handle all
    /// three.
    /// </summary>
    public class ScoreAndObjectivesUpdatedSignal : Signal<IList<ObjectiveProgress>, float, IScore> { }

    public class InitScoreAndObjectivesSignal : Signal<IList<ObjectiveProgress>, float, IScore> { }

    public class InitUIAniScoreAndObjectivesSignal : Signal<IList<ObjectiveProgress>,float, IScore>{}

    public class InitBoardFlyItemsSignal : Signal<List<int>, List<string>>{ }

    public class InitCompanionFlyHead : Signal<int> { }

    public class SubtractLifeSignal: Signal<int> {}

    public class AddMovesSignal : Signal<int> { }

    public class ClearFinishedClimbersSignal : Signal<bool> { }

    public class SaveUserSignal : Signal<bool>{ }

    public class UnlockLevelSignal : Signal<int> { }

    /// <summary>
    /// The bool result is handed back through the ReturnValue instead of a second signal.
    /// </summary>
    public class RefreshUserSignal : Signal<ReturnValue<bool>>{}

	public class ShowWaitNetworkSignal : Signal { }

	public class PlayStorySignal : Signal<string> { }

    public class HandleMatchEndSignal : Signal<RoundStats.Result>
    {
    }

    public class GameEndedSignal : Signal{}

    public class AddLifeSignal: Signal{}

    public class SpeedUpBoostRefillSignal : Signal<BoostType, int>{}

    public class UpdateGachaDataSignal : Signal{}

    public class GetNewAvatarSignal : Signal<int> { }
    public class UpdateAvatarProfileSignal : Signal<int> { }

    public class RefreshGachaTipSignal : Signal { }

    public class ResumeMypageDragSignal : Signal { }

    public class ShowMypageRecipeAniSignal : Signal<int, List<int>, IAvatarAnimation> { }

    public class UpdateInviteFriendDataSignal : Signal{}

    public class UpdateMailSignal : Signal { }

    public class CurrentLevelIndexChangedSignal : Signal { }

    public class ActivateEditorInputSignal : Signal<bool> { }

    public class StartLastHurrahSignal : Signal { }

    public class ShowHintMessageSignal : Signal<string, HintMessageType> { }

    public class PlayOutMovesSignal : Signal<int> { }

    public class SetBackgroundColorSignal : Signal<Utils.Math.Vector4<float>> { }

    public class EditorModeChangedSignal : Signal<bool> { }

    public class UpdateBoostsUISignal : Signal<BoostType> { }

    public class UnlockEntrySignal : Signal { }

    public class WorldMapDragSignal : Signal { }

    /// <summary>
    /// The bool and string come as one payload, so any listener has to take both.
    /// </summary>
    public class ForceWorldMapDragSignal : Signal <bool, string> { }

    public class UpdateWorldMapStartLevel : Signal<int> { }

    public class ShowMessageSignal : Signal<string, string> { }

    /// <summary>
    /// Refresh Mission list
    /// </summary>
    public class RefreshMissionSignal : Signal { }

    public class StartAppSignal : Signal { }

    // Managed views and screen flow. The string is "screenId!event" or "!event".
    public class ManagedViewEventSignal : Signal<string> { }

    public class InitManagedViewsSignal : Signal<IUIRootView[]> { }

    /// <summary>
    /// The string is the target screen stack, e.g. "Game|GameHUD".
    /// </summary>
    public class UITransitionSignal : Signal<string> { }

    // Round flow of the game context.
    public class HandleEndOfMoveSignal : Signal { }

    /// <summary>
    /// The win check writes whether the round is won into the ReturnValue.
    /// </summary>
    public class CheckWinningConditionsSignal : Signal<ReturnValue<bool>> { }

    /// <summary>
    /// The bool is whether the round was won.
    /// </summary>
    public class UpdateRoundStatsSignal : Signal<bool> { }

    public class HandleWinSignal : Signal { }
    public class HandleLossSignal : Signal<LossReasonId> { }

    public class EnterHandleItemsSignal : Signal { }
    public class EnterRenderDissolvingSignal : Signal { }
    public class EnterCleanUpSignal : Signal { }

    public class HandleLastHurrahPhaseSignal : Signal { }
    public class HandleLastHurrahFinishedSignal : Signal { }
    public class LastHurrahHandleItemPlacingSignal : Signal { }

    public class CalculateObjectiveHitpointsSignal : Signal { }

    // Board and scoring.
    public class ScoreComboSignal : Signal<Combo> { }
    public class ScoreItemHitsSignal : Signal<Entitas.Entity> { }
    public class AddScoreTextsSignal : Signal { }
    public class SpawnItemSignal : Signal { }
    public class MoveBossSignal : Signal { }
    public class RotateCannonsSignal : Signal { }
    public class HitWheelSignal : Signal<HitWheelData> { }

    /// <summary>
    /// The list is filled with the clusters found on the board.
    /// </summary>
    public class FindGemClustersSignal : Signal<List<GemCluster>> { }

    public class AdjustColorSpawningPercentagesSignal : Signal { }

    public class PassiveSkillModifyItemSignal : Signal { }

    /// <summary>
    /// Bolts from the origin item to the indices, in the colour.
    /// </summary>
    public class ShowLightningBoltEffectSignal : Signal<ItemEventId, Entitas.Entity, List<int>, ColorId> { }

    // Companion. The int of ActivateCompanionSignal is the board index the skill is used on.
    public class ActivateCompanionSignal : Signal<int> { }
    public class MarkCompanionTargetsSignal : Signal { }
    public class ResetCompanionTargetsSignal : Signal { }
    public class SetNewCompanionColorSignal : Signal { }
    public class MoveEndCompanionSignal : Signal { }
    public class PostSwapCompanionSignal : Signal { }

    /// <summary>
    /// Combo count of the move; -1 at the end of a move.
    /// </summary>
    public class ComboSignal : Signal<int> { }

    /// <summary>
    /// The bool plays the expression only once.
    /// </summary>
    public class SetCompanionCharacterStateSignal : Signal<CharacterState, bool> { }

    /// <summary>
    /// Animation name ("idle", "skill", "combo", "aseru") and whether it loops.
    /// </summary>
    public class SetCompanionCharacterAnimationSignal : Signal<string, bool> { }

    /// <summary>
    /// Moves the companion character to a position after a delay, then runs the Action (which may
    /// be null, as in the two-value Dispatch).
    /// </summary>
    public class ShowCompanionCharacterSignal : Signal<CharacterPosition, float, System.Action>
    {
        public void Dispatch(CharacterPosition position, float delay)
        {
            Dispatch(position, delay, null);
        }
    }

    // Boosts. Activate* starts a boost (BoostInfo.handleActivation), Handle* takes a tapped board
    // index (BoostInfo.handleInput) and Accept* runs it (BoostInfo.acceptAction).
    public class ActivateTileClearBoostSignal : Signal { }
    public class HandleTileClearBoostSignal : Signal<int> { }
    public class AcceptTileClearBoostSignal : Signal { }

    public class HandleHailstormBoostSignal : Signal<int> { }
    public class AcceptHailstormBoostSignal : Signal { }

    public class ActivateItemSwapBoostSignal : Signal { }
    public class HandleItemSwapBoostSignal : Signal<int> { }
    public class AcceptItemSwapBoostSignal : Signal { }

    public class HandleGemSortBoostSignal : Signal<int> { }

    public class ActivateBoostWithoutInputSignal : Signal { }
    public class ResetBoostSelectionSignal : Signal { }

    public class ActivateBoostCompanionTypeSignal : Signal { }
    public class HandleCompanionTypeBoostSignal : Signal<int> { }
    public class AcceptCompanionTypeBoostSignal : Signal { }

    public class BoostMarkCompanionTargetsSignal : Signal<BoostType> { }

    /// <summary>
    /// The boost bar, the bubble of a boost (visible, type, skill) and the discount mark of a
    /// boost button (visible, skill id).
    /// </summary>
    public class ShowBoostsBarSignal : Signal<bool> { }
    public class ShowBoostBubbleSignal : Signal<bool, BoostType, ISkill> { }
    public class ShowBoostButtonDiscountSignal : Signal<bool, int> { }

    // Companion skills used as boosts. The int is the board index the boost is used on.
    public class BoostActivateBombSignal : Signal<int> { }
    public class BoostActivateBombClassicSignal : Signal<int> { }
    public class BoostActivateCannonRSignal : Signal<int> { }
    public class BoostActivateColorCollectSignal : Signal<int> { }
    public class BoostActivateColorLimiterSignal : Signal<int> { }
    public class BoostActivateColumnBursterSignal : Signal<int> { }
    public class BoostActivateCrossLineSignal : Signal<int> { }
    public class BoostActivateDoubleBombSignal : Signal<int> { }
    public class BoostActivateForceBombSignal : Signal<int> { }
    public class BoostActivateForceRowBulletSignal : Signal<int> { }
    public class BoostActivateLineSignal : Signal<int> { }
    public class BoostActivateMagnetoSignal : Signal<int> { }
    public class BoostActivateMatchoSignal : Signal<int> { }
    public class BoostActivateRowBursterSignal : Signal<int> { }
    public class BoostActivateSnakeSignal : Signal<int> { }
    public class BoostActivateStarDroidSignal : Signal<int> { }
    public class BoostChangeColorSignal : Signal<int> { }
    public class BoostReplaceBombSignal : Signal<int> { }
    public class BoostReplaceBombRSSignal : Signal<int> { }
    public class BoostReplaceClimberSignal : Signal<int> { }
    public class BoostReplaceCrossLineSignal : Signal<int> { }
    public class BoostReplaceDoubleBombSignal : Signal<int> { }
    public class BoostReplaceLineSignal : Signal<int> { }
    public class BoostReplaceLineRSSignal : Signal<int> { }
    public class BoostReplaceLineSSignal : Signal<int> { }
    public class BoostReplaceRainBombSignal : Signal<int> { }
    public class BoostReplaceRainBombRSignal : Signal<int> { }
    public class BoostReplaceTriLineSignal : Signal<int> { }

    /// <summary>
    /// The ReturnValue tells the sender whether the bomb could be placed at the index.
    /// </summary>
    public class BoostInstaBombSignal : Signal<int, ReturnValue<bool>> { }

    // Companion skills used as boosts that act on the whole board.
    public class BoostActivateAllBombSignal : Signal { }
    public class BoostActivateCannonSignal : Signal { }
    public class BoostChangeAllColorSignal : Signal { }
    public class BoostDissolveCageSignal : Signal { }
    public class BoostDissolveDirtSignal : Signal { }
    public class BoostDissolveViralSignal : Signal { }
    public class BoostPostSwapCompanionSignal : Signal { }
    public class BoostCompanionChargeSignal : Signal { }

    // Level editor.
    public class GoBackToEditorSignal : Signal { }
    public class SaveLevelSettingsSignal : Signal { }
    public class UpdateItemObjectiveSettingsSignal : Signal { }
    public class WriteLevelsToDiskSignal : Signal { }
    public class ApplyBrushSignal : Signal<int> { }

}
