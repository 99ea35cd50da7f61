/*
 * Connects the notice popup to the rest of the app: on refresh it hands the notice list and
 * texture service to the view and sets the localized hide tip. A jump link becomes a screen event
 * prefixed with "!", and closing dispatches this screen's close event, followed by the check-in
 * popup when the user has a check-in day.
 */
using UnityEngine;

using Pitaya.Services;

namespace Alsanor.Hex4 {
    public class PopupNoticeMediator : ManagedMediator<IPopupNoticeView> {
        [Inject]
        public INoticeList noticeList { get; set; }

        [Inject]
        public IPitayaService pitayaService { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        protected override void WireUp() {
            view.onClose += OnCloseButtonClicked;
            view.onNoticeJump += OnNoticeJump;
            base.WireUp();
        }

        protected override void TearDown() {
            view.onClose -= OnCloseButtonClicked;
            view.onNoticeJump -= OnNoticeJump;
            base.TearDown();
        }

        public override void OnRemove() {
            base.OnRemove();
        }

        public override void RefreshView() {
            view.SetNoticeList(noticeList, pitayaService);
            view.SetNotShowTip(localizationService.GetText("popup_hide_tips"));
            base.RefreshView();
        }

        void OnNoticeJump(string id) {
            managedViewEvent.Dispatch("!" + id);
        }
        
        private void OnCloseButtonClicked() {
            audioService.Play(AudioId.NeutralButton);

            managedViewEvent.Dispatch(_screenId + "!Close");

            // The close event goes out first, so the check-in popup is requested only after this
            // screen is told to close.
            if(user.hasCheckInDay) {
                managedViewEvent.Dispatch("!ShowPopupCheckIn");
            }
        }
    }
}
