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
	}
}
