/*
 * Declares the defeat popup, with write-only title, bubble, button and tip texts, an avatar index,
 * and retry and quit events.
 */
using System;

namespace Alsanor.Hex4
{
	public interface IDefeatView : IWireableView
	{
		event Action onRetry;
		event Action onQuit;

		string titleText { set; }
		string bubbleText { set; }
		string buttonText { set; }
		string defeatTip { set; }
		
		int avatar_index { get; set;}
	}
}
