/*
 * Dice view contract: two events go out, write-only setters take data in, and SetDiceResult shows
 * the rolled item.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IStartDiceView :IWireableView
	{
		event Action StartDice;
		event Action onCancel;

		Custem_Level_Item bonusItem  {set;}

		IAudioService audioService { set; }


		bool isFirstTime { set; }

		void SetDiceResult(Custem_Level_Item item);
	}
}
