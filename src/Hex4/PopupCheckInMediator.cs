/*
 * Drives the check-in popup. RefreshView shows the NormalDigest activity's date range when that
 * activity exists, lays out the reward frames from the login config and user.checkInCount, sends a
 * check-in request with CheckInReturnParse as its callback, and queues the close button to appear
 * after a 0.8 delay. The callback updates the user's check-in count and today flag from the
 * server's reply, or on failure fills the shared confirm context with retry and cancel actions.
 * Closing dispatches "!Close" and, when popupCheckInContinue is set, clears it and queues
 * UnlockEntrySignal after 0.2.
 */
using System;
using Pitaya.Services;
using Alsanor.Foundation;
using Alsanor.Foundation.Json;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class PopupCheckInMediator : ManagedMediator<IPopupCheckInView>
	{
		[Inject]
		public IPitayaService pitayaService { get; set; }
        [Inject]
        public IUser user { get; set; }
		[Inject]
		public ILoginActivityConfigList configList {get; set;}
		[Inject]
		public UnlockEntrySignal unlockEntrySignal {get; set;}
		[Inject]
		public IRewardDic rewardDic {get; set;}
		[Inject]
        public UpdateMailSignal updateMail { get; set; }
		[Inject]
		public ICommonConfirm commonConfirmContext {get; set;}
		[Inject]
		public IActivityConfig activityConfig{ get; set; }
		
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

        public override void OnRemove()
        {
            base.OnRemove();
        }

        public override void RefreshView()
        {
			IActivity activity = activityConfig.GetActivity((int)ActivityType.NormalDigest);
            if (activity != null)
            {
                view.SetTimeLimit(activity.start_time, activity.over_time);
            }
			view.SetAwardConfig(configList.LoginActivityConfigs, rewardDic, user.checkInCount);
			pitayaService.checkIn(CheckInReturnParse, false);
            base.RefreshView();
            Loom.QueueOnMainThread(() => {
				view.SetCloseEnable();
            }, 0.8f);
        }

		void CheckInReturnParse(string json)
		{
		    try {
				JSONNode node = JSON.Deserialize(json);
				
				int status = node.GetInt("status", 0);
				
				if (status == 200) {
                    // A missing content array yields null, which throws in the loop below and ends
                    // in ShowCheckInError through the catch.
                    JSONArray array = node.GetCollection("content", null);
					// The day rolls over three hours late: at 02:00 now is 23:00 of the previous
					// day, so curDay is still that previous day's yyyyMMdd.
					DateTime now = DateTime.Now.AddHours(-3);
					string curDay =  now.ToString("yyyyMMdd");
					bool IsCurCheck = true;
					int count = 0;
					foreach (JSONNode item in array) {
						string time = item.AsString();
						if (time == curDay) {
							IsCurCheck = false;
						}
						// Every returned day is counted, today's included, so checkInCount becomes
						// the number of entries.
						count += 1;
					}
					user.checkInCount = count;
                    // This tests the flag from the previous reply before it is replaced below; a
                    // count of 3 adds mail "checkInActivity_3" and animates frame 2.
                    if (user.hasCheckInDay) {
                        user.AddLocalMail("checkInActivity_"+user.checkInCount.ToString(), -1);
                        updateMail.Dispatch();
                        Loom.QueueOnMainThread(() => {
                            view.SetCurrentClear(user.checkInCount);
                        }, 0.5f);
                    }
					user.hasCheckInDay = IsCurCheck;
				} else {
					ShowCheckInError();
				}
			} catch (System.Exception e) {
				ShowCheckInError();
				Log.Warning("Failed to CheckInData: " + json, e.Message);
			}
		}

		void ShowCheckInError()
		{
			commonConfirmContext.Reset();
			commonConfirmContext.state = 0;
			commonConfirmContext.descLabel = localizationService.GetText("checkin_error");
			commonConfirmContext.btnLabel = localizationService.GetText("checkin_retry");
			commonConfirmContext.cancleBtnLabel = localizationService.GetText("code_cancle");
			// Retry re-sends the request with this same callback, so another failure refills this
			// context; cancel runs the close handler.
			commonConfirmContext.callback = ()=> {
				pitayaService.checkIn(CheckInReturnParse, false);
			};
			commonConfirmContext.cancleCallBack =()=> {
				OnCloseButtonClicked();
			};
		}

		private void OnCloseButtonClicked()
		{
			audioService.Play(AudioId.NeutralButton, true);
			managedViewEvent.Dispatch(_screenId + "!Close");
			if (user.popupCheckInContinue) {
				Loom.QueueOnMainThread(()=>{unlockEntrySignal.Dispatch();}, 0.2f);
				user.popupCheckInContinue = false;
			}
		}
    }
}
