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

}
