/*
 * Declares a highscore list view. It adds scores with a centre index and count, clears itself, and
 * takes a separator and texts. It sets content, energy and send-to-all availability, and raises
 * send-to-all and string item-click events.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IHighscoreView : IMediatableView
	{
		event Action onSendToAll;
		event Action<string> onItemClicked;

		string thousandsSeparator { set; }

		void AddScore(HighscoreItemData itemData, int centerOnIndex, int count);
		void Clear();

		string titleText { set; }
		string buttonText { set; }

		void SetContentAvailable(bool isContentAvailable, bool useEnergy, bool showSendToAllButton);
	}
}
