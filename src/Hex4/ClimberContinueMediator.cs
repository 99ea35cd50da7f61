/*
 * Mediates the popup shown when a climber level is lost, offering a paid continue, a resume or a
 * give-up. RefreshView plays the defeat audio, sets the title and price, and fills the view from
 * the current score progress. A paid continue dispatches BuyClimberContinueSignal, and only the
 * matching OK signal restarts the view and resets the companion animation. WireUp and TearDown
 * handle their own subscriptions before calling the base versions.
 */
namespace Alsanor.Hex4
{
	public class ClimberContinueMediator : ManagedMediator<IClimberContinueView>
	{
		[Inject]
		public ISettings settings
		{
			get;
			set;
		}

		[Inject]
		public HandleGiveUpSignal handleGiveUp
		{
			get;
			set;
		}

		[Inject]
		public BuyClimberContinueSignal buyClimberContinue
		{
			get;
			set;
		}

		[Inject]
		public IBuyCurrencyEnvironment buyCurrencyEnvironment
		{
			get;
			set;
		}

		[Inject]
		public IBoostsConfig boostsConfig
		{
			get;
			set;
		}

		[Inject]
		public BuyClimberContinueOKSignal buyClimberContinueOK
		{
			get;
			set;
		}

		[Inject]
		public ILevelList levelList
		{
			get;
			set;
		}

		[Inject]
		public IUser user
		{
			get;
			set;
		}

		[Inject]
		public IMiniCharDic miniCharDic
		{
			get;
			set;
		}

		[Inject]
		public IActivityConfig activityConfig
		{
			get;
			set;
		}

		[Inject]
		public IScoreAndObjectivesUpdatedArgs scoreAndObjectivesArgs
		{
			get;
			set;
		}

		[Inject]
		public SetCompanionCharacterAnimationSignal setCompanionCharacterAnimation
		{
			get;
			set;
		}

		[Inject]
		public ClearFinishedClimbersSignal clearFinishedClimbers
		{
			get;
			set;
		}

		protected override void WireUp()
		{
			view.onBuyContinue += BuyContinue;
			view.onContinue += Continue;
			view.onResumeGame += OnResumeGame;
			buyClimberContinueOK.AddListener(OnBuyContinueOK);
			base.WireUp();
		}

		protected override void TearDown()
		{
			view.onBuyContinue -= BuyContinue;
			view.onContinue -= Continue;
			view.onResumeGame -= OnResumeGame;
			buyClimberContinueOK.RemoveListener(OnBuyContinueOK);
			base.TearDown();
		}

		protected override void OnHide()
		{
			view.Remove();
			_managedView.TriggerAnimation("Hide", false, null);
			worldMapDragSignal.Dispatch();
			// Deactivation is queued through Loom with a 0.5 delay argument instead of happening
			// at once, so the Hide trigger fires while the object is still active.
			Loom.QueueOnMainThread(() =>
			{
				WireableView wireableView = (WireableView)(object)_managedView.currentView;
				wireableView.gameObject.SetActive(false);
			}, 0.5f);
		}

		public override void RefreshView()
		{
			audioService.FadeOut(MusicStreamId.Game);
			audioService.Play(AudioId.LevelLost, true);
			int climberContinuePrice = boostsConfig.climberContinuePrice;
			// The level shown is 1-based, so index 4 appears as level 5.
			view.titleText = localizationService.GetText("ui_defeat_title", levelList.currentLevelIndex + 1);
			LevelType.TypeID levelType = LevelType.GetLevelType(levelList.currentLevelIndex);
			if (levelType == LevelType.TypeID.Mini)
			{
				int currentMiniID = user.miniLevelData.currentMiniID;
				IMiniChar miniCharByID = miniCharDic.getMiniCharByID(currentMiniID);
				// For mini levels the title is replaced with the next attempt number for the
				// current mini character: its recorded score count plus one.
				int num = user.miniLevelData.GetLevelScoresByID(miniCharByID.id).Count + 1;
				view.titleText = localizationService.GetText("minivictory_title", num.ToString());
			}
			// The price is 0 when reviveTimes is zero or less; otherwise the configured continue
			// price is passed, along with the revive discount flag.
			view.SetPrice(user.reviveTimes <= 0 ? 0 : climberContinuePrice, activityConfig.discountRevive);
			view.Init(scoreAndObjectivesArgs.progress);
			view.Refresh();
		}

		private void OnBuyContinueOK()
		{
			view.Restart();
			setCompanionCharacterAnimation.Dispatch("idle", true);
		}

		private void OnResumeGame()
		{
			audioService.Play(AudioId.NeutralButton, true);
			managedViewEvent.Dispatch("!Resume");
		}

		private void Continue()
		{
			audioService.Play(AudioId.NeutralButton, true);
			// The give-up signal is dispatched before the quit event, so give-up handling starts
			// before the screen leaves.
			handleGiveUp.Dispatch();
			LevelType.TypeID levelType = LevelType.GetLevelType(levelList.currentLevelIndex);
			managedViewEvent.Dispatch(_screenId + "!Quit");
		}

		private void BuyContinue()
		{
			audioService.Play(AudioId.NeutralButton, true);
			buyClimberContinue.Dispatch(true);
		}
	}
}
