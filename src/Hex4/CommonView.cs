/*
 * A general confirm dialog that covers several layouts. The mediator fills the string and number
 * properties and the state code, then calls Refresh. Refresh copies text and icons into the label
 * and sprite arrays, hides every sub-panel, and turns on the one chosen by state. State also
 * decides which button set appears, whether a sound is queued, and whether the tip icons show.
 * Cancel and confirm clicks lock the UI and raise OnClose or OnConfirm.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{

    public class CommonView : WireableView, ICommonView
	{
		public event Action OnClose;

		public event Action OnConfirm;
		/// <summary>
		/// The state codes 0 to 8 select the layout in SetState. A value that matches no case
		/// leaves every sub-panel hidden.
		/// </summary>
		public const int STATE_MESSAGE = 0;
		public const int STATE_ITEM = 1;
		public const int STATE_BUY = 2;
		public const int STATE_UNLOCK = 3;
		public const int STATE_REWARD = 4;
		public const int STATE_FAILED = 5;
		public const int STATE_UPDATE = 6;
		public const int STATE_CHOOSE = 7;
		public const int STATE_MESSAGE_ONE_BT = 8;

		public UILabel[] confirmLabels;
		public UILabel[] cancelLabels;
		public UILabel[] descLabels;
		public UILabel[] titleLabels;

		public UISprite[] itemSprites;
		public UITexture itemTexture;
		public UILabel[] numLabels;
		public GameObject[] tipIcons;
		public UISprite messageSprite;

		public GameObject itemConfirmView;
		public GameObject msgConfirmView;
		public GameObject buyConfirmView;
		public GameObject unlockConfirmView;
		public GameObject rewardConfirmView;
		public GameObject messageView;

		public GameObject[] confirmBt;

		public string confirmStr { get; set; }

		public string cancelStr { get; set; }

		public string descStr { get; set; }

		public string titleStr { get; set; }

		public string iconStr { get; set; }

		public int num { get; set; }

		public int state { get; set; }

		/// <summary>
		/// Used with confirmBt by ShowButtons. The two-button layout shows these objects and the
		/// one-button layout shows confirmBt.
		/// </summary>
		public GameObject[] confirmCancleBt;

		/// <summary>
		/// SetState runs after the text and sprite setters and before SetTipIcon. The text setters
		/// return early on null or empty strings, so labels keep the text from an earlier showing.
		/// </summary>
		public override void Refresh ()
		{
			SetConfirmText (confirmStr);
			SetCancelText (cancelStr);
			SetDescText (descStr);
			SetTitleText (titleStr);
			SetSprite (iconStr);
			SetNumText ();
			SetState ();
			SetTipIcon ();
		}

		void SetTipIcon ()
		{
			// Icons change only in the buy and item states, where they show when num is 0. In
			// every other state they keep their previous active setting.
			for (int i = 0; i < tipIcons.Length; i++) {
				GameObject icon = tipIcons [i];
				if (state == STATE_BUY || state == STATE_ITEM) {
					if (num == 0 ){
						icon.SetActive (true);
					}else{
						icon.SetActive (false);
					}
				}
			}
		}

		void HideAll ()
		{
			buyConfirmView.SetActive (false);
			msgConfirmView.SetActive (false);
			itemConfirmView.SetActive (false);
			unlockConfirmView.SetActive (false);
			rewardConfirmView.SetActive (false);
			messageView.SetActive (false);
		}

		void SetState ()
		{
			// Clearing every sub-panel first means exactly one of them is active after the switch,
			// or none for an unknown state.
			HideAll ();
			switch (state) {
			case STATE_BUY:
                // In the buy, item and reward states the sound is queued with a 0.5 delay argument
                // and is not played at once.
                Loom.QueueOnMainThread(() =>
                {
                    DefaultButton.audioService.Play(AudioId.Pity, true);
                }, 0.5f);
				buyConfirmView.SetActive (true);
				break;
			case STATE_ITEM:
                Loom.QueueOnMainThread(() =>
                {
                    DefaultButton.audioService.Play(AudioId.Congrations, true);
                }, 0.5f);
				itemConfirmView.SetActive (true);
				break;
			case STATE_MESSAGE:
				msgConfirmView.SetActive (true);
				ShowButtons (true);
				break;
			case STATE_MESSAGE_ONE_BT:
				msgConfirmView.SetActive (true);
				ShowButtons (false);
				break;
			case STATE_UNLOCK:
				unlockConfirmView.SetActive (true);
				break;
			case STATE_REWARD:
                Loom.QueueOnMainThread(() =>
                {
                    DefaultButton.audioService.Play(AudioId.Congrations, true);
                }, 0.5f); 
				rewardConfirmView.SetActive (true);
				break;
			case STATE_FAILED:
				SetMessageSprite("common_failed");
				messageView.SetActive (true);
				ShowButtons (false);
				break;
			case STATE_UPDATE:
				SetMessageSprite("common_freeze");
				messageView.SetActive (true);
				ShowButtons (false);
				break;
			case STATE_CHOOSE:
				SetMessageSprite(iconStr);
				messageView.SetActive (true);
				ShowButtons (true);
				break;
			}
		}

		/// <summary>
		/// true shows the confirmCancleBt objects and hides confirmBt; false does the reverse.
		/// </summary>
		void ShowButtons (bool tow_bt)
		{
			foreach (var bt in confirmBt) {
				bt.SetActive (!tow_bt);
			}

			foreach (var item in confirmCancleBt) {
				item.SetActive (tow_bt);
			}
		}

		void SetMessageSprite (string iconName)
		{
			if (string.IsNullOrEmpty (iconName)) {
				return;
			}
			UISprite icon = messageSprite;
			if (icon != null) {
				icon.spriteName = iconName;
				// Setting the aspect to Free lets MakePixelPerfect apply the sprite's native size.
				// The aspect is then locked to height and the height set to 360, so the width
				// scales by the native proportions.
				icon.keepAspectRatio = UIWidget.AspectRatioSource.Free;
				icon.MakePixelPerfect ();
				icon.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
				icon.height = 360;
			}
		}





		void SetConfirmText (string txt)
		{
			if (string.IsNullOrEmpty (txt))	return;
			for (int i = 0; i < confirmLabels.Length; i++) {
				UILabel label = confirmLabels [i];
				if (label != null) {
					label.text = txt;
				}
			}
		}

		void SetCancelText (string txt)
		{
			if (string.IsNullOrEmpty (txt))
				return;
			for (int i = 0; i < cancelLabels.Length; i++) {
				UILabel label = cancelLabels [i];
				if (label != null) {
					label.text = txt;
				}
			}
		}

		void SetTitleText (string txt)
		{
			if (string.IsNullOrEmpty (txt))
				return;
			for (int i = 0; i < titleLabels.Length; i++) {
				UILabel label = titleLabels [i];
				if (label != null) {
					label.text = txt;
				}
			}
		}

		void SetDescText (string txt)
		{
			if (string.IsNullOrEmpty (txt))	return;
			for (int i = 0; i < descLabels.Length; i++) {
				UILabel label = descLabels [i];
				if (label != null) {
					label.text = txt;
				}
			}
		}

		void SetSprite (string iconName)
		{
			if (string.IsNullOrEmpty (iconName)) {
				return;
			}
			// In the unlock state the icon name is loaded as a texture under "unlock/", and the
			// sprite array is left untouched.
			if (state == STATE_UNLOCK) {
				if (itemTexture.mainTexture != null) {
					Resources.UnloadAsset (itemTexture.mainTexture);
				}
				itemTexture.mainTexture = Resources.Load<Texture> ("unlock/" + iconName);
				Resources.UnloadAsset (itemTexture.mainTexture);
				return;
			}

			for (int i = 0; i < itemSprites.Length; i++) {
				UISprite icon = itemSprites [i];
				if (icon != null) {
					icon.spriteName = iconName;
					// Works the same way as SetMessageSprite, but the aspect is based on width and
					// the width is fixed at 250, so the height follows the sprite's native
					// proportions.
					icon.keepAspectRatio = UIWidget.AspectRatioSource.Free;
					icon.MakePixelPerfect ();
					icon.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
					icon.width = 250;
				}
			}
		}

		void SetNumText ()
		{
			string numStr;
			// A num of 0 hides every count label; otherwise the labels show "X" followed by the
			// number, for example 5 gives "X5".
			if (num == 0) {
				numStr = string.Empty;
			} else {
				numStr = "X" + num;
			}
			for (int i = 0; i < numLabels.Length; i++) {
				UILabel num_label = numLabels [i];
				if (num_label != null) {
					if (string.IsNullOrEmpty (numStr)) {
						num_label.gameObject.SetActive (false);
					} else {
						num_label.gameObject.SetActive (true);
						num_label.text = numStr;
					}
				}
			}
		}

		public void OnCancelClick ()
		{
			// When LockUI returns false, for example during a click already being handled, the
			// click is ignored.
			if( !LockUI ( 0.4f ) )
				return;
			
			StartCoroutine (DelayInvoke (OnClose, 0.0f));
		}

		

		public void OnConfirmClick ()
		{
			if( !LockUI ( 0.4f ) )
				return;

			StartCoroutine (DelayInvoke (OnConfirm, 0.0f));
		}

		public void ShowMessage ()
		{
		}
		
		public void HideMessage ()
		{
		}
	}

}
