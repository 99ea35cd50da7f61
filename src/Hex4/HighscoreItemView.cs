using UnityEngine;

namespace Alsanor.Hex4
{
	// Should handle its own sprite and label updates and react to interaction
	internal class HighscoreItemView : MonoBehaviour
	{
		// Set by prefab
		public UILabel nameLabel;
		public UILabel scoreLabel;
		public UILabel positionLabel;
		public UI2DSprite uiSprite;
		public UISprite lifeSendSprite;
		public UISprite energySendSprite;

		private string _facebookId;

		//Check whether this item can be send
		private bool _sendAvailable;

		//Reference to graphic for send state: Lifes or Energy
		private UISprite _sendSprite;

		//event
		public event System.Action<string> onClick;

		public void Init (HighscoreItemData itemData, string thousandsSeparator)
		{
			// Rank shown to the player is one-based; index 0 is displayed as "1".
			positionLabel.text = (itemData.index + 1).ToString ();
			nameLabel.text = itemData.name;
			scoreLabel.text = Alsanor.NumberUtils.NumberHelpers.FormatWithThousandsSeparator (itemData.score, thousandsSeparator);
			uiSprite.sprite2D = itemData.sprite;
			_facebookId = itemData.facebookId;
			_sendAvailable = itemData.sendAvailable;
		
			NGUITools.SetActive (lifeSendSprite.gameObject, itemData.sendType == HighscoreItemData.FacebookSendType.Life);
			NGUITools.SetActive (energySendSprite.gameObject, itemData.sendType == HighscoreItemData.FacebookSendType.Energy);

			// Reset so a reused item with send type None keeps no stale sprite and OnClick never
			// tints it.
			_sendSprite = null;

		
			//Set active graphic and store it an activate it if possible
			switch (itemData.sendType) {
			case HighscoreItemData.FacebookSendType.Life:
				_sendSprite = lifeSendSprite;
				break;
			case HighscoreItemData.FacebookSendType.Energy:
				_sendSprite = energySendSprite;
				break;
			}
		
			if (_sendSprite != null) {
				Color color = Color.white;
				// Half alpha marks a friend whose send timer has not run out yet.
				if (!itemData.sendAvailable) {
					color.a = 0.5f;
				}
				_sendSprite.color = color;
			}
		}

		private void OnClick ()
		{
			//If client side event is set and item sendable, call event and set unsendable
			if (onClick != null && _sendAvailable) {
				// Cleared before raising the event so a second tap on the same item cannot send
				// twice.
				_sendAvailable = false;
				if (_sendSprite != null) {
					_sendSprite.color = new Color (1, 1, 1, 0.5f);
				}
				onClick (_facebookId);
			}
		}
	}
}
