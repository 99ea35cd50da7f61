using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// What the common confirm dialog shows next: its texts, icon or profile picture, amount,
	/// button layout (state) and the callbacks for confirm and cancel. The mediator that opens the
	/// dialog fills it in before "!ShowCommonView".
	/// </summary>
	public class CommonConfirmContex : ICommonConfirm
	{
		public string descLabel { get; set; }

		public string btnLabel { get; set; }

		public string cancleBtnLabel { get; set; }

		public string titleLabel { get; set; }

		public Action callback { get; set; }

		public Action cancleCallBack { get; set; }

		public string icon { get; set; }

		public Sprite profile { get; set; }

		public int num { get; set; }

		public int state { get; set; }

		public void Reset()
		{
			descLabel = null;
			btnLabel = null;
			cancleBtnLabel = null;
			titleLabel = null;
			callback = null;
			cancleCallBack = null;
			icon = null;
			profile = null;
			num = 0;
			state = 0;
		}
	}
}
