/*
 * Handles the social network picker. The view reports a choice by name, and the mediator opens the
 * matching address from settings, or dispatches "!Cancel" on cancel. ShowTip fills the shared
 * confirm context and asks for the common dialog, optionally with a callback that queues a cancel.
 */
using UnityEngine;
using Pitaya.Services;

namespace Alsanor.Hex4
{
	public class SNSSelectMediator :ManagedMediator<ISNSSelectView>
	{
		[Inject]
		public IUser user { get; set; }
		
		[Inject]
		public IPitayaService pitaya { get; set; }

		[Inject]
		public ICommonConfirm commonConfirmContext { get; set; }

		[Inject]
		public ILocalizationService localizationService { get; set; }

		[Inject]
		public IAudioService audioService { get; set; }

		[Inject]
		public SaveUserSignal saveUser {
			get;
			set;
		}

		[Inject]
		public UpdateInviteFriendDataSignal updateInviteData {
			get;
			set;
		}
		
		[Inject]
		public ISettings settings {
			get;
			set;
		}
		
		protected override void WireUp ()
		{
			view.onCancel += OnCancel;
			view.onSNSSelect += OnSNSSelect;
		}
		
		protected override void TearDown ()
		{
			view.onCancel -= OnCancel;
			view.onSNSSelect -= OnSNSSelect;
		}
		
		public override void RefreshView ()
		{
			view.Refresh ();
			audioService.Play (AudioId.MenuAppearance, true);
		}
		
		private void OnSNSSelect (string select)
		{
			// Empty names and names other than the three known ones are ignored; matching is exact
			// and case-sensitive.
			if(string.IsNullOrEmpty(select))
				return;
			if(select == "Facebook")
			{
				Application.OpenURL(settings.facebookURL);
			}
			else if(select == "Twitter")
			{
				Application.OpenURL(settings.twitterURL);
			}
			else if(select == "Line")
			{
				Application.OpenURL(settings.lineURL);
			}
		}
		
		private void ShowTip(string msg,bool close_self =false){
			// msg is looked up as a localization key.
			commonConfirmContext.descLabel = localizationService.GetText(msg);
			commonConfirmContext.num = 0;
			commonConfirmContext.state = 8;
			// With close_self, the callback queues OnCancel 0.6 seconds later on the main thread;
			// otherwise an empty callback replaces any earlier one.
			if (close_self) {
				commonConfirmContext.callback = () => {
					Loom.QueueOnMainThread (OnCancel,0.6f);
				};
			}else {
				commonConfirmContext.callback = () => {};
			}
			managedViewEvent.Dispatch ("!ShowCommonView");
		}
		
		private void OnCancel ()
		{
			managedViewEvent.Dispatch ("!Cancel");
		}
	}
}
