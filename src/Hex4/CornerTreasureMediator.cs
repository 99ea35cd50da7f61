/*
 * Fills the corner-treasure notice for the user's highest level and handles its close. RefreshView
 * uses the unlock config for that level when its event is "welcome", and otherwise the matching
 * entry in the corner dictionary. Closing either opens the check-in popup or dispatches
 * unlockEntrySignal after a delay.
 */
namespace Alsanor.Hex4
{
    public class CornerTreasureMediator : ManagedMediator<ICornerTreasureView>
    {
        [Inject]
        public ILocalizationService localizationService { get; set; }

		[Inject]
		public UnlockEntrySignal unlockEntrySignal { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public IUnlockConfigList unlockConfigList { get; set; }

        protected override void WireUp()
        {
            view.onClose += OnCloseButtonClicked;
            base.WireUp();
        }

        protected override void TearDown()
        {
            view.onClose -= OnCloseButtonClicked;
            base.TearDown();
        }

		public override void OnRemove ()
		{
            base.OnRemove();
		}

        public override void RefreshView()
        {
			audioService.Play (AudioId.MinikkoGet, true);
            base.RefreshView();
			int level = user.maxLevelIndex;
			IUnlockConfig config = unlockConfigList.GetUnlockConfig(level);
            // A "welcome" config takes priority, and its desc is localized as it is, without the
            // "map_" prefix used below.
            if (config != null && config.eventName == "welcome")
            {
                view.SetInfo(localizationService.GetText(config.desc),localizationService.GetText(config.title), config.pic);
                return;
            }
			var dic = unlockConfigList.unlockCornerDic;
			// A linear scan for the entry whose key equals level. If none matches, SetInfo is not
			// called and the view keeps its earlier content.
			foreach (var kv in dic)
			{
				if (kv.Key == level)
				{
					view.SetInfo(localizationService.GetText("map_" + kv.Value.desc), localizationService.GetText(kv.Value.title), kv.Value.pic);
					break;
				}
			}
        }

		private void OnCloseButtonClicked()
		{
			audioService.Play(AudioId.NeutralButton, true);
			// The close is dispatched before the next step, so the check-in popup or unlock entry
			// follows the notice being closed.
			managedViewEvent.Dispatch(_screenId + "!Close");
			if (user.hasCheckInDay)
			{
				user.popupCheckInContinue = true;
				managedViewEvent.Dispatch("!ShowPopupCheckIn");
			}
			else
			{
				// Queued with a 0.5 delay argument and not dispatched at once.
				Loom.QueueOnMainThread( () => {
					unlockEntrySignal.Dispatch();
				}, 0.5f);
			}
		}
    }
}
