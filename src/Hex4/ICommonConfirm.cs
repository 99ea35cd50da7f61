using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Data for a generic confirm dialog.
	/// </summary>
	public interface ICommonConfirm
	{
		
		string descLabel{ get; set;}

        string btnLabel{ get; set;}
        string cancleBtnLabel { get; set;}
        string titleLabel { get; set;}

		Action callback{ get; set;}
        /// <summary>
        /// Runs when the player cancels rather than confirms.
        /// </summary>
        Action cancleCallBack{ get; set;}
		
		string icon{ get; set;}
		Sprite profile{ get; set;}
		int num{ get; set;}
		int state{ get; set;}
		
		/// <summary>
		/// Clear state so the next dialog does not reuse old labels or callbacks.
		/// </summary>
		void Reset();

		/// <summary>
		/// Button layouts for state, as CommonView's states: one button, or two.
		/// </summary>
		public static class State
		{
			public const int BUTTON1 = CommonView.STATE_MESSAGE_ONE_BT;
			public const int BUTTON2_BUTTON1 = CommonView.STATE_MESSAGE;
		}
	}
}
