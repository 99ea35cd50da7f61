/*
 * Connects the puzzle view's close, share and award events to the rest of the app. The handlers
 * are attached in WireUp and detached in TearDown. RefreshView gives the view its localization
 * service before it builds from the user, mission and reward data. A claimed award refreshes mail,
 * saves the user and opens the shared confirm view as a reward popup.
 */
using UnityEngine;
using Pitaya.Services;

namespace Alsanor.Hex4
{
    public class PuzzleMediator : ManagedMediator<IPuzzleView>
    {
        [Inject] public IPitayaService pitayaService { get; set; }
        [Inject] public ILocalizationService localizationService { get; set; }
        [Inject] public IUser user { get; set; }
        [Inject] public IPuzzleMissionConfigList missionConfigList { get; set; }
        [Inject] public IRewardDic rewardDic { get; set; }
        [Inject] public UpdateMailSignal updateMail { get; set; }
        [Inject] public SaveUserSignal saveUser { get; set; }
        [Inject] public ICommonConfirm commonConfirmContext { get; set; }

        [Inject] public UpdateAppUISignal updateAppUI { get; set; }

        /// <summary>
        /// Each handler added here must be removed in TearDown, or a torn-down view keeps calling
        /// into this mediator.
        /// </summary>
        protected override void WireUp()
        {
            view.onClose += OnCloseButtonClicked;
            view.onShare += OnShare;
            view.onGetAward += OnGetAward;
            base.WireUp();
        }

        protected override void TearDown()
        {
            view.onClose -= OnCloseButtonClicked;
            view.onShare -= OnShare;
            view.onGetAward -= OnGetAward;
            base.TearDown();
        }

        public override void OnRemove()
        {
            base.OnRemove();
        }

        public override void RefreshView()
        {
            // Set before InitPuzzleView so that building the view can already look up localized
            // text.
            view.localizationService = localizationService;
            view.InitPuzzleView(user, missionConfigList, rewardDic);
            base.RefreshView();
            view.Refresh();
        }

        /// <summary>
        /// isBookAward picks the popup text: true shows the whole-book reward text and false shows
        /// the single-page reward text.
        /// </summary>
        void OnGetAward(bool isBookAward)
        {
            updateMail.Dispatch();
            // The mail refresh and the save are dispatched before the popup, so the granted reward
            // is already stored when the popup opens.
            saveUser.Dispatch(true);
            if (isBookAward)
            {
                commonConfirmContext.descLabel = localizationService.GetText("puzzle_mission_popup_book_reward");
            }
            else
            {
                commonConfirmContext.descLabel = localizationService.GetText("puzzle_mission_popup_page_reward");
            }
            commonConfirmContext.num = 0;
            commonConfirmContext.state = CommonConfirmState.REWARD;
            commonConfirmContext.callback = delegate
            {
            };
            // All fields of the shared confirm context are filled first, because the view opened
            // by this event reads them.
            managedViewEvent.Dispatch("!ShowCommonView");
        }

        void OnShare()
        {
        }

        private void OnCloseButtonClicked()
        {
            updateAppUI.Dispatch();
            // The button sound plays first, then the close event is sent for this mediator's own
            // screen id.
            audioService.Play(AudioId.NeutralButton, true);
            managedViewEvent.Dispatch(_screenId + "!Close");
        }
    }
}
