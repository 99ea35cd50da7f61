/*
 * Level unlock dialog. Paying with FP or coin and then confirming are each raised as separate
 * events. SwitchToFP and SwitchToCoin choose the mode, and ShowOutOf shows a title and
 * description.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface ILevelUnlockView : IWireableView, Strange.Mediators.IMediatableView
	{
		event Action onCancel;
		event Action unlockWithFP;
		event Action unlockWithCoin;
		event Action confirUnlockWithCoin;
		event Action confirUnlockWithFP;

		void SwitchToFP();
		void SwitchToCoin();
		void ShowOutOf(string title, string desc);

		string totalFP { set; }
		string costFP { set; }
		string costCoin { set; }
		string confirmFP { set; }
		string confirmCoin { set; }
	}
}
