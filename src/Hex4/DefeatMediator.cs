/*
 * Drives the defeat screen after a lost level. RefreshView either hides the view while a loading
 * screen exists or fills in the title, bubble and button texts, the avatar index and the objective
 * progress text. It then refreshes the view and picks a defeat tip from the level type, star count
 * and recommended character. Retry dispatches restartLevel. Quit dispatches a close event that
 * depends on the level type.
 */
namespace Alsanor.Hex4
{
	public class DefeatMediator : ManagedMediator <IDefeatView>
	{
		[Inject]
		public ILevelList levelList { get; set; }
		
		[Inject]
		public RestartLevelSignal restartLevel { get; set; }
		
		[Inject]
		public IUser user { get; set; }
		
		[Inject]
		public IMiniCharDic miniCharDic { get; set; }
		
		[Inject]
		public IScoreAndObjectivesUpdatedArgs scoreAndObjectivesArgs { get; set; }
		
		[Inject]
		public IUIState uiState{ get; set; }
		
		[Inject]
		public ICustomLevelDic customLevelDic{ get; set; }
		
		[Inject]
		public ICharacterInfoList characterInfoList { get; set; }

        [Inject]
        public PuzzleMissionDoneSignal puzzleMissionDone { get; set; }

        [Inject]
        public IRoundStats roundStats { get; set; }

        protected override void WireUp()
		{
			view.onRetry += Restart;
			view.onQuit += Quit;
		}
		
		protected override void TearDown()
		{
			view.onRetry -= Restart;
			view.onQuit -= Quit;
		}
		
		private void OnRefreshGameUI (System.Collections.Generic.IList<ObjectiveProgress> progress, float completionPercentage)
		{
			// Rewrites each objective's display text as collected over target, for example 3 of 10
			// gives "3/10". completionPercentage is not used.
			foreach (var p in progress) {
				p.displayText = string.Format ("{0}/{1}", p.collected, p.target);
			}
		}
		
		protected override void OnHide()
		{
			// Deactivation is queued with a 0.5 delay argument and not done at once, so the Hide
			// animation triggered here is not cut off by the object going inactive.
			_managedView.TriggerAnimation("Hide", false);
			worldMapDragSignal.Dispatch();
			Loom.QueueOnMainThread( () => {
				var uiView = (WireableView)(_managedView.currentView);
				uiView.gameObject.SetActive(false);
			}, 0.5f);
		}
		
		public override void RefreshView ()
		{
			// While a loading handler instance exists the view is only hidden, and no text, tip or
			// mission signal is set.
			if (LoadingHandler.CurrentInstance != null){
				view.HideWhenLoading();
			}else{
				view.ShowAfterLoading();
				// The level index counts from zero, so the title shows one more: index 4 shows as
				// level 5.
				view.titleText = localizationService.GetText("ui_defeat_title", levelList.currentLevelIndex + 1);
				
				LevelType.TypeID type = LevelType.GetLevelType(levelList.currentLevelIndex);
				if (type == LevelType.TypeID.Mini){
					var bestMini = user.miniLevelData.currentMiniID;
					var imChar = miniCharDic.getMiniCharByID(bestMini);
					// For mini levels the title shows the number of recorded scores for the
					// current mini character plus one, for example 2 scores gives level 3.
					var miniLevel = user.miniLevelData.GetLevelScoresByID(imChar.id).Count + 1;
					view.titleText = localizationService.GetText("minivictory_title", miniLevel.ToString());
				}
				
				var bubbleText = localizationService.GetText("ui_defeat_bubble");
				var buttonText = localizationService.GetText("button_retry");
				
				view.bubbleText = bubbleText;
				view.buttonText = buttonText;
				
				var currentAvatarId = user.avatarData.GetAvatarType(user.avatarData.currentFightAvatarID);
				// This is integer division, so each block of CHARACTER_NUM_LIMIT consecutive
				// avatar types gives the same avatar_index.
				var avatarIndex = currentAvatarId / CharacterConstants.CHARACTER_NUM_LIMIT;
				view.avatar_index = avatarIndex;
				
				// The progress objects are updated in place before view.Refresh, so the refresh
				// sees the new display text.
				OnRefreshGameUI(scoreAndObjectivesArgs.progress, scoreAndObjectivesArgs.completionPercentage);
				
				view.Refresh();
				
				if (type != LevelType.TypeID.Mini)
				{
					var starNum = user.GetStars(levelList.currentLevelIndex);
					//星星为0或者3的时候mini、道具、角色推荐
					if (starNum == 0 || starNum == 3)
					{
						var customLevel = customLevelDic.GetItemByLevel(levelList.currentLevelIndex);
						// With no custom level or no best character, bestId falls back to the
						// current avatar, and the tip is then chosen by whether that character has
						// a mini.
						var bestId = customLevel != null ? user.avatarData.GetAvatarType(customLevel.best_char) : 0;
						if (bestId == 0)
							bestId = currentAvatarId;
						if (bestId == currentAvatarId)
						{
							var character = characterInfoList.GetCharacterByID(user.avatarData.currentFightAvatarID);
							var miniId = user.miniLevelData.GetMiniIDByAvatar(character);
							// If the current character already has a mini, the item tip is shown;
							// otherwise the mini tip is shown.
							if (miniId > 0)
								view.defeatTip = localizationService.GetText("stage_fail_tips_item");
							else
								view.defeatTip = localizationService.GetText("stage_fail_tips_mini");
						}
						else
							view.defeatTip = localizationService.GetText("stage_fail_tips_avatar");
					}
					else
						view.defeatTip = localizationService.GetText("stage_fail_tips_gacha");
				}
				else
					view.defeatTip = localizationService.GetText("stage_fail_tips_item");

                // The mission-done signal is dispatched only when the recorded round result is
                // Defeat.
                if (roundStats.result == RoundStatus.Defeat)
                {
                    puzzleMissionDone.Dispatch();
                }


			}
		}
		
		private void Quit ()
		{
			audioService.Play(AudioId.NeutralButton, true);

			var type = LevelType.GetLevelType(levelList.currentLevelIndex);
			// Only Normal levels dispatch "!Quit"; every other level type dispatches "!MiniQuit".
			if (type == LevelType.TypeID.Normal)
				managedViewEvent.Dispatch (_screenId + "!Quit");
			else
				managedViewEvent.Dispatch (_screenId + "!MiniQuit");
		}
		
		private void Restart ()
		{
			audioService.Play(AudioId.NeutralButton, true);
			// The screen id is passed along with the restart signal.
			restartLevel.Dispatch (_screenId);
		}
	}
}
