/*
 * Drives the objectives banner shown before play starts. On show it plays a sound, fills the view
 * with the current level's objective progress and description, sets or hides the bonus item, then
 * refreshes. The view's onContinue schedules Hide after settings.objectivesBannerVisibleDuration,
 * and a click can call Hide sooner. Once the view reports it is hidden, StartGameSignal is
 * dispatched.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class ObjectivesBannerMediator : ManagedMediator<IObjectivesBannerView>
	{
		[Inject]
		public ILevelList levelList { get; set; }
		
		[Inject]
		public LevelToObjectivesSignal levelToObjectives { get; set; }
		
		[Inject]
		public StartGameSignal startGame { get; set; }
		
		[Inject]
		public DelayedExecutionSignal delayedExecution { get; set; }
		
		[Inject]
		public ISettings settings{ get; set; }

        [Inject]
        public IPassiveSkillDataPerRound passiveSkillData { get; set; }
			
		/// <summary>
		/// Set by Continue and cleared by the first Hide, so only one "!Continue" is dispatched per
		/// Continue and clicks before onContinue do nothing.
		/// </summary>
		private bool _isHidable;
		
		protected override void WireUp()
		{
			view.onContinue += Continue;
			view.onHidden += OnHidden;
			view.onClick += Hide;
		}
		
		protected override void TearDown()
		{
			view.onContinue -= Continue;
			view.onHidden -= OnHidden;
			view.onClick -= Hide;
		}

		protected override void OnShow()
		{
			audioService.Play(AudioId.ShowGoalBar, true);
			InitObjectiveList();

            if (passiveSkillData.bonusItem != null) {
                view.SetBonusItem(passiveSkillData.bonusItem.item_icon, passiveSkillData.bonusItem.item_name, passiveSkillData.bonusItem.rare);
            } else {
                view.SetBonusItem(string.Empty, string.Empty, 0);
            }
			
			view.Refresh();
			base.OnShow();
		}
		
		private void InitObjectiveList()
		{
			List<ObjectiveProgress> objList = new List<ObjectiveProgress>();
            // objList and desc are handed to the signal empty and read back after Dispatch
            // returns.
            ReturnValue<string> desc = new ReturnValue<string>();
            levelToObjectives.Dispatch(levelList.level, objList, desc);
			view.progress = objList;
            view.objectivesDescriptionText = desc.value;
		}
		
		private void Continue()
		{
			_isHidable = true;
			delayedExecution.Dispatch(settings.objectivesBannerVisibleDuration, Hide);
		}
		
		private void Hide()
		{
			if (_isHidable)
			{
				_isHidable = false;
				managedViewEvent.Dispatch("!Continue");
			}
		}
		
		private void OnHidden()
		{
			startGame.Dispatch();
		}
	}
}
