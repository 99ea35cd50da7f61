/*
 * Declares the delete-friend confirmation popup, with a description, a sprite icon, show and hide
 * calls, and close and confirm events.
 */
using System;

namespace Alsanor.Hex4
{
	public interface IConfirmDeleteFriendView : IWireableView {
		event Action OnClose;
		event Action OnConfirm;
		
		string descStr{ get; set;}
		UnityEngine.Sprite icon{ get; set;}

		void ShowMessage();
		void HideMessage();
	}
}
