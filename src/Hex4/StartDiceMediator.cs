/*
 * Mediates the lucky-bonus dice screen. With no bonus item, RefreshView dispatches "!Continue" at
 * once. Otherwise it passes the item, the first-time flag and the audio service to the view, and
 * StartLuckBonus runs 0.2 s later to show the result and dispatch "!Continue" after 22 s for a
 * first bonus or 3.5 s otherwise. Half a second after hiding, the view is removed and deactivated,
 * then StartGameSignal fires.
 */
namespace Alsanor.Hex4
{
	public class StartDiceMediator : ManagedMediator<IStartDiceView>
	{
		[Inject]
		public IPassiveSkillDataPerRound passiveSkillData{ set; get;}

		[Inject]
		public StartGameSignal startGame{ set; get;}

		private int item_id;
		private bool isGoldBonus;
		private bool isFirstTime;

		protected override void WireUp()
		{
			view.onCancel += Cancel;
		}

		protected override void TearDown()
		{
			view.onCancel -= Cancel;
		}

		private void StartLuckBonus()
		{
			Custem_Level_Item itemData = passiveSkillData.bonusItem;
			view.SetDiceResult(itemData);
			Loom.QueueOnMainThread( () => {
				managedViewEvent.Dispatch("!Continue");
			}, isFirstTime ? 22f : 3.5f);
		}

		protected override void OnHide()
		{
			worldMapDragSignal.Dispatch ();
			Loom.QueueOnMainThread( () => {
				WireableView view1 = (WireableView)this._managedView.currentView;
				view.Remove();
				view1.gameObject.SetActive(false);
				startGame.Dispatch();
			}, 0.5f);

		}

		public override void RefreshView()
		{
			if (passiveSkillData.bonusItem == null) {
				managedViewEvent.Dispatch ("!Continue");
				return;
			}

			item_id = 0;
			isGoldBonus = passiveSkillData.isGoldBonus;
			isFirstTime = passiveSkillData.firstLuckyBonus;
			Loom.QueueOnMainThread( StartLuckBonus, 0.2f);

			view.isFirstTime = isFirstTime;
			view.bonusItem = passiveSkillData.bonusItem;
			view.audioService = audioService;
			view.Refresh();
		}

		private void Cancel()
		{
			audioService.Play(AudioId.NeutralButton, true);
			this.managedViewEvent.Dispatch ("!Cancel");
		}

	}
}
