/*
 * Declares a boosts view that raises activateBoost with three ints, sets its visibility, shows a
 * bubble and enables its accept button.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IBoostsView : IMediatableView
	{
		event Action<int,int,int> activateBoost;
	
		bool visible { set;}
	
		void ShowBubble(bool visible);
		void ActivateAcceptButton(bool isActive);
	}
}
