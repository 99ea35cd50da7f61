/*
 * Mediates the notice screen: WireUp and TearDown attach and detach the view's cancel and notice
 * events, showing plays the menu-appearance sound, and cancel plays the button sound before
 * dispatching "!Cancel" on the managed view event.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
	public class NoticeMediator : ManagedMediator<INoticeView>
    {
		[Inject]
		public IUser user{ get; set; }

        protected override void WireUp()
        {
			view.onCancel += OnCancel;
			view.onNotice += OnNotice;
        }
		
        protected override void TearDown()
        {
			view.onCancel -= OnCancel;
			view.onNotice -= OnNotice;
        }

        protected override void OnShow()
        {
			audioService.Play(AudioId.MenuAppearance, true);
			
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

		void OnNotice()
		{
        }

   }
}
