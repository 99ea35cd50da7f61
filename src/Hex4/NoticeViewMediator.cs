/*
 * Handles only the notice view's cancel event, subscribing in OnRegister and unsubscribing in
 * OnRemove; showing plays the menu-appearance sound, and cancel plays the button sound and
 * dispatches "!Cancel".
 */
using UnityEngine;

namespace Alsanor.Hex4
{
	public class NoticeViewMediator : ManagedMediator<INoticeView>
	{
		[Inject]
		public IUser user{ get; set; }
	
		public override void OnRegister()
		{
			view.onCancel += OnCancel;
        }

        public override void OnRemove()
		{
			view.onCancel -= OnCancel;
        }
		
        protected override void OnShow()
        {
			this.audioService.Play(AudioId.MenuAppearance, true);
			
            base.OnShow();
        }
		
        protected override void OnHide()
		{
            base.OnHide();
        }
        
		void OnCancel()
		{
			this.audioService.Play(AudioId.NeutralButton, true);
			base.managedViewEvent.Dispatch("!Cancel");
        }
    }
}
