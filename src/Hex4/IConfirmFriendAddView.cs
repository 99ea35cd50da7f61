/*
 * Declares the friend-add confirmation popup, with a description, a string icon, show and hide
 * calls, and close and confirm events.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IConfirmFriendAddView : IWireableView
	{
		event Action OnClose;
		event Action OnConfirm;
		
		string descStr{ get; set;}

		string icon{ get; set;}
		
		void ShowMessage();
		void HideMessage();
	}
}
