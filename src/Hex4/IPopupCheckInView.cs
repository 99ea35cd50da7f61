/*
 * Declares a check-in popup that raises a close event and takes reward configs with a reward
 * dictionary and a check-in count. It can also mark the current count, enable closing and show a
 * window from a start time to an over time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IPopupCheckInView: IWireableView, IMediatableView
	{
		event Action onClose;

		void SetAwardConfig(IList<ILoginConfig> list, IRewardDic dic, int checkInCount);

		void SetCurrentClear (int checkInCount);

		void SetCloseEnable ();

		void SetTimeLimit (DateTime start_time, DateTime over_time);

	}
}
