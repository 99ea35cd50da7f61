/*
 * Declares a banner view that also receives objective progress. It raises continue, hidden and
 * click events, takes a description text, and shows a bonus item from an icon name, an item name
 * and an int rarity.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IObjectivesBannerView : IObjectivesView, IWireableView, IMediatableView
	{
		
		event Action onContinue;
		event Action onHidden;
		event Action onClick;


		string objectivesDescriptionText { set; }

		void SetBonusItem(string iconName, string itemName, int rare);

	}
}
