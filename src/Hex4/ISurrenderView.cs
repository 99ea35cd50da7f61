/*
 * Surrender dialog contract: four write-only text setters fill it, and onRetry or onQuit report
 * the choice.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface ISurrenderView : IWireableView
	{
		event Action onRetry;
		event Action onQuit;

		string titleText { set; }
		string bubbleText { set; }
		string mainText { set; }
		string buttonText { set; }
	}
}
