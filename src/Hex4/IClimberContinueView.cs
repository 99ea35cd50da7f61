/*
 * Declares the climber continue popup. It shows objective progress and a price with a discount
 * flag, raises buy, continue and resume events, and can be restarted.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IClimberContinueView : IWireableView
	{
		event Action onBuyContinue;
		event Action onContinue;
		event Action onResumeGame;
		string titleText { get; set;}

		void SetPrice(int price, bool isDiscount);
		void Init(IList<ObjectiveProgress> progress);
		void Restart();
	}
}
