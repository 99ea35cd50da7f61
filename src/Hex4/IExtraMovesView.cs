/*
 * Declares the extra moves popup. It shows objective progress, price, move count and discount
 * texts, raises buy, continue and resume events, and can be restarted.
 */
using System;
using System.Collections.Generic;
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
	public interface IExtraMovesView : IWireableView
	{
		event Action onBuyMoves;
		event Action onContinue;
		event Action onResumeGame;
		string titleText { get; set;}

		void SetPriceAndMoves(int price, int moves, bool isDiscount,string originPrice,string discountStr);
		void Init(IList<ObjectiveProgress> progress);
		void Restart ();

	}
}
