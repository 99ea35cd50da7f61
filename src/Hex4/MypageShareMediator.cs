/*
 * Lets the player choose a social network to share a screenshot to, and performs the share when
 * the popup hides. OnRegister subscribes to the view's four button events and OnRemove
 * unsubscribes them. Each handler records its choice in shareType, plays the button sound and
 * dispatches "!Cancel". OnHide then runs the base hide and, unless the choice is None, sends the
 * type and a localized message to shareScreenShot.
 */
using UnityEngine;
using Pitaya;
using Pitaya.Services;

namespace Alsanor.Hex4
{
	public class MypageShareMediator : ManagedMediator<IMypageShareView>
	{
		/// <summary>
		/// OnCancel sets this back to None, so hiding after a cancel shares nothing.
		/// </summary>
		private SocialType shareType = SocialType.None;

		[Inject]
		public IUser user{ get; set; }

		[Inject]
		public IPitayaService pitayaService{ get; set; }
		
		public override void OnRegister()
		{
			base.view.onCancel += this.OnCancel;
			base.view.onFacebook += this.OnFacebook;
			base.view.onLine += this.OnLine;
			base.view.onTwitter += this.OnTwitter;
        }

		public override void OnRemove()
		{
			base.view.onCancel -= this.OnCancel;
			base.view.onFacebook -= this.OnFacebook;
			base.view.onLine -= this.OnLine;
			base.view.onTwitter -= this.OnTwitter;
        }

        protected override void OnShow()
        {
			this.audioService.Play(AudioId.MenuAppearance, true);
			
            base.OnShow();
        }
		
        protected override void OnHide()
		{
            base.OnHide();

			if (shareType != SocialType.None) {
				string message = this.localizationService.GetText("fb_share_mypage_message_");
				this.pitayaService.shareScreenShot(shareType, message, string.Empty);
			}
        }
		
		private void OnFacebook()
		{
			this.shareType = SocialType.Facebook;
			this.audioService.Play(AudioId.NeutralButton, true);
			base.managedViewEvent.Dispatch("!Cancel");
        }

		void OnTwitter()
		{
			this.shareType = SocialType.Twitter;
			this.audioService.Play(AudioId.NeutralButton, true);
			base.managedViewEvent.Dispatch("!Cancel");
        }

		void OnLine()
		{
			this.shareType = SocialType.Line;
			this.audioService.Play(AudioId.NeutralButton, true);
            base.managedViewEvent.Dispatch("!Cancel");
		}

		void OnCancel()
		{
			this.shareType = SocialType.None;
			this.audioService.Play(AudioId.NeutralButton, true);
			base.managedViewEvent.Dispatch("!Cancel");
		}
    }
}
