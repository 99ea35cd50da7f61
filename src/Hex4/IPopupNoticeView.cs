/*
 * Declares a notice popup that raises a close event and a string jump event, shows a tip text, and
 * receives a notice list together with a Pitaya service.
 */
using System;
using UnityEngine;
using Alsanor.Strange.Mediators;
using Pitaya.Services;

namespace Alsanor.Hex4
{
	public interface IPopupNoticeView: IWireableView, IMediatableView
	{
		event Action onClose;
		event Action<string> onNoticeJump;

		void SetNotShowTip(string tip);

		void SetNoticeList (INoticeList noticeList, IPitayaService pitayaService);
	}
}
