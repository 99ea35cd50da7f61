/*
 * Mediates the invite-code dialog. A non-empty code from the view is sent to the server with
 * addFriendByCode. The JSON status in the reply picks a localized tip shown through the shared
 * confirm context. On success it also grants local mails, marks the user invited, saves the user
 * and refreshes invite data, and confirming the tip closes the dialog.
 */
using System;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
    public class InviteCodeMediator : ManagedMediator<IInviteCodeView>
    {
		[Inject]
		public IUser user { get; set; }
		
		[Inject]
		public Pitaya.Services.IPitayaService pitaya { get; set; }
		
		[Inject]
		public ICommonConfirm commonConfirmContext { get; set; }
		
		[Inject]
		public ILocalizationService localizationService { get; set; }
		
		[Inject]
		public IAudioService audioService { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        [Inject]
        public UpdateInviteFriendDataSignal updateInviteData { get; set; }
		
		protected override void WireUp()
		{
            view.onCancel += OnCancel;
            view.onInviteCode += OnInviteCode;
		}
		
		protected override void TearDown()
		{
			view.onCancel -= OnCancel;
			view.onInviteCode -= OnInviteCode;

		}

		public override void RefreshView()
		{
			view.Refresh();
			audioService.Play(AudioId.MenuAppearance, true);
		}

		/// <summary>
		/// An empty or null code is ignored, and no request is sent.
		/// </summary>
		private void OnInviteCode(string inviteCode)
		{
			if (!string.IsNullOrEmpty(inviteCode))
			{
				pitaya.addFriendByCode(inviteCode, InviteCodeCallback);
			}
		}

        /// <summary>
        /// Status 200 or 205 means success. 408 and 409 have their own messages. Any other status,
        /// including 0 when the reply has no status field, shows the wrong-code message. A parse
        /// failure is only logged.
        /// </summary>
        public void InviteCodeCallback(string json)
        {
            try
            {
                JSONNode dict = JSON.Deserialize(json);
                int statusCode = dict.GetInt("status", 0);
                if (statusCode == 200 || statusCode == 205)
                {
					ShowTip("invite_tips_invite_success", true);

                    user.AddLocalMail("fb_friend_point", -1);
                    user.AddLocalMail("be_invite_success", -1);
                    user.SetInvited();
                    saveUser.Dispatch(true);
                    updateInviteData.Dispatch();
                }
				else if(statusCode == 408)
				{
					ShowTip("invite_tips_wrong_self_code", false);
				}
				else if(statusCode == 409)
				{
					ShowTip("invite_tips_invited_count_full", false);
				}
				else
				{
					ShowTip("invite_tips_wrong_code", false);
				}
            }
            catch (Exception e)
            {
                Log.Warning("Failed to load invite  data: " + json, e.Message);
            }
        }

		/// <summary>
		/// Shows a single-button tip. When close_self is true, confirming dispatches !Cancel 0.6
		/// seconds later to close this dialog. Otherwise an empty callback replaces any callback
		/// left earlier on the shared confirm context.
		/// </summary>
		private void ShowTip(string msg, bool close_self = false)
		{
			commonConfirmContext.descLabel = localizationService.GetText(msg);
			commonConfirmContext.num = 0;
			commonConfirmContext.state = ICommonConfirm.State.BUTTON1;
			
			if(close_self)
			{
				commonConfirmContext.callback = () =>
				{
					Loom.QueueOnMainThread(OnCancel, 0.6f);
				};
			}
			else
			{
				commonConfirmContext.callback = () =>
				{
					
				};
			}
			
			managedViewEvent.Dispatch("!ShowCommonView");
		}

		void OnCancel()
		{
			managedViewEvent.Dispatch("!Cancel");
		}
    }
}
