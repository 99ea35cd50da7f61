/*
 * The delete-friend dialog view: Refresh writes the description and, when one is set, the profile
 * sprite. Close and confirm clicks lock the UI and then raise OnClose or OnConfirm.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class ConfirmDeleteFriendView : WireableView,IConfirmDeleteFriendView
	{
		public event Action OnClose;
		public event Action OnConfirm;

		public UILabel descLabel;
		public UI2DSprite profilePic;

		public string descStr { get; set; }
        public Sprite icon { get; set; }
		public string num { get; set; }

		public override void Refresh ()
		{
			descLabel.text = descStr;
            // When icon is null the previously shown sprite is kept.
            if (icon!=null)
                profilePic.sprite2D = icon;
		}

		public void OnCloseClick ()
		{
			// Clicks that arrive while LockUI returns false are dropped.
			if (!LockUI (0.4f))
				return;
			
			StartCoroutine (DelayInvoke (OnClose, 0.0f));
		}

		public void OnConfirmClick ()
		{
			if (!LockUI (0.4f))
				return;

			StartCoroutine (DelayInvoke (OnConfirm, 0.0f));
		}

		public void ShowMessage ()
		{
		}
		
		public void HideMessage ()
		{
		}
	}
}
