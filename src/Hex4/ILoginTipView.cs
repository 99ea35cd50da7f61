/*
 * Tip dialog that shows a description string and raises close or confirm.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface ILoginTipView : IWireableView, Strange.Mediators.IMediatableView
	{
		event Action onClose;
		event Action onConfirm;

		void SetInfo(string desc);
	}
}
