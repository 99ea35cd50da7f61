/*
 * The add-friend dialog view: Refresh writes the description and the sprite name. Close and
 * confirm clicks lock the UI before raising OnClose or OnConfirm.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class ConfirmFriendAddView : WireableView,IConfirmFriendAddView
	{
		public event Action OnClose;
		public event Action OnConfirm;

		public UILabel descLabel;
		public UISprite iconSprite;


		public string descStr { get; set; }

		public string icon { get; set; }

		public override void Refresh ()
		{
			descLabel.text = descStr;
			// The name is assigned even when it is null or empty.
			iconSprite.spriteName = icon;
		}

		public void OnCloseClick ()
		{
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
