/*
 * Declares a help popup with write-only title, caption and decline texts, an energy image toggle
 * and an onClose event.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IHelpView : IWireableView
	{
		event Action onClose;

		string titleText { set; }
		string captionText { set; }
		string declineText { set; }

		void ShowEnergyImage(bool vis);
	}
}
