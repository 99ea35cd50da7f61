/*
 * Registers a fixed list of signal types in the injection binder as shared singletons marked
 * cross-context, so every context joined to this one resolves the same instance of each signal.
 * Listeners added in one context therefore hear dispatches made in another. That includes signals
 * that services elsewhere receive through GetInstance, such as FrameUpdateSignal and
 * FBLoginOKSignal. A signal type that has to travel between contexts must be listed in Execute;
 * one left out is not given a cross-context binding here.
 */
using UnityEngine;
using strange.extensions.injector.api;

namespace Alsanor.Hex4
{
	public class BindCrossContextSignalsFromApp : strange.extensions.command.impl.Command
	{
		public BindCrossContextSignalsFromApp() : base()
		{
		}

		public override void Execute()
		{
			// Every call below goes through the same helper, so all of these signals share one
			// binding policy: singleton and cross-context.
			this.BindSignal<FrameUpdateSignal>();
			this.BindSignal<RefreshFromConfigSignal>();
			this.BindSignal<ShowMessageSignal>();
			this.BindSignal<StartGameSignal>();
			this.BindSignal<GameStartedSignal>();
			this.BindSignal<ResumeGameSignal>();
			this.BindSignal<CancelGameSignal>();
			this.BindSignal<PauseGameSignal>();
			this.BindSignal<RestartLevelSignal>();
			this.BindSignal<RemoveGameSignal>();
			this.BindSignal<MissionStageCleanSignal>();
			this.BindSignal<PuzzleMissionDoneSignal>();
			this.BindSignal<MissionDoneSignal>();
			this.BindSignal<BoostInputSignal>();
			this.BindSignal<ShowCommonTutorialStepSignal>();
			this.BindSignal<HideCommonTutorialSignal>();
			this.BindSignal<CommonTutorialSignal>();
			this.BindSignal<GameLoadedSignal>();
			this.BindSignal<StartLastHurrahSignal>();
			this.BindSignal<TurnEndSignal>();
			this.BindSignal<HandleMatchEndSignal>();
			this.BindSignal<UITransitionSignal>();
			this.BindSignal<WorldMapDragSignal>();
			this.BindSignal<ForceWorldMapDragSignal>();
			this.BindSignal<UpdateWorldMapStartLevel>();
			this.BindSignal<ManagedViewEventSignal>();
			this.BindSignal<QuitGameSignal>();
			this.BindSignal<MovesUpdatedSignal>();
			this.BindSignal<ScoreAndObjectivesUpdatedSignal>();
			this.BindSignal<InitScoreAndObjectivesSignal>();
			this.BindSignal<InitUIAniScoreAndObjectivesSignal>();
			this.BindSignal<InitBoardFlyItemsSignal>();
			this.BindSignal<InitCompanionFlyHead>();
			this.BindSignal<SubtractLifeSignal>();
			this.BindSignal<AddMovesSignal>();
			this.BindSignal<ClearFinishedClimbersSignal>();
			this.BindSignal<SaveUserSignal>();
			this.BindSignal<FBLoginOKSignal>();
			this.BindSignal<TrackSignal>();
			this.BindSignal<TrackFunnelSignal>();
			this.BindSignal<TrackPuzzleSignal>();
			this.BindSignal<GameEndedSignal>();
			this.BindSignal<ComboSignal>();
			this.BindSignal<CurrentLevelIndexChangedSignal>();
			this.BindSignal<ActivateEditorInputSignal>();
			this.BindSignal<GoBackToEditorSignal>();
			this.BindSignal<CalculateObjectiveHitpointsSignal>();
			this.BindSignal<ShowHintMessageSignal>();
			this.BindSignal<PlayOutMovesSignal>();
			this.BindSignal<UpdateBoostsUISignal>();
			this.BindSignal<ShowBoostBubbleSignal>();
			this.BindSignal<ShowBoostButtonDiscountSignal>();
			this.BindSignal<SetBackgroundColorSignal>();
			this.BindSignal<EditorModeChangedSignal>();
			this.BindSignal<UnlockEntrySignal>();
			this.BindSignal<RefreshMissionSignal>();
			this.BindSignal<PlayUIAnimationSignal>();
			this.BindSignal<DelayScreenFlow>();
			this.BindSignal<CompanionSkilltInputSignal>();
			this.BindSignal<TrackBoostSignalCrossContex>();
			this.BindSignal<StartAppSignal>();
			this.BindSignal<SetCompanionCharacterAnimationSignal>();
		}

		/// <summary>
		/// Binds T to a single lazily shared instance and marks the binding cross-context. Execute
		/// ignores the returned binding, so nothing further is chained onto it.
		/// </summary>
		private IInjectionBinding BindSignal<T>()
		{
			return injectionBinder.Bind<T>().ToSingleton().CrossContext();
		}
	}
}
