/*
 * Declares a boost-unlocked popup with write-only texts and an icon index, raising a single
 * onContinue event.
 */
using System;

namespace Alsanor.Hex4
{
	public interface IBoostUnlockedView : IWireableView
	{
		event Action onContinue;

		string title { set; }
		string subtitle { set; }
		string info { set; }
		string buttonText { set; }
		int infoIconIndex { set; }
	}
}
