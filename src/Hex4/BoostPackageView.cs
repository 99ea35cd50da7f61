/*
 * Shows one boost row in the boost shop: amount, title, description, info text, button and price
 * labels, plus a toggleable info panel. The row's height depends on whether the info panel is
 * open. Toggling the panel asks the parent shop to rearrange, so that shop reads the new height.
 * Purchase and help buttons raise events carrying this row's boostType.
 */
using UnityEngine;
using System;

namespace Alsanor.Hex4 {
	public class BoostPackageView : MonoBehaviour {
		
		#region unity references
		[SerializeField]
		private UILabel amountLabel;
		[SerializeField]
		private UILabel titleLabel;
		[SerializeField]
		private UILabel descriptionLabel;
		[SerializeField]
		private UILabel infoLabel;
		[SerializeField]
		private UILabel buyButtonLabel;
		[SerializeField]
		private UILabel priceLabel;
		[SerializeField]
		private GameObject[] infoIcons;
		[SerializeField]
		private GameObject infoPanel;
		/// <summary>
		/// Heights that the height property reports for the open and closed info panel.
		/// </summary>
		[SerializeField]
		private int heightWithInfoPanel;
		[SerializeField]
		private int heightWithoutInfoPanel;
		#endregion
		
		#region value properties
		public BoostType boostType { get; set; }

		public string amount {
			set {
				// Each setter writes the label only when the text differs, so setting an unchanged
				// value leaves the label alone.
				if (amountLabel.text != value) {
					amountLabel.text = value; 
				}
			}
		}

		public string titel {
			set {
				if (titleLabel.text != value) {
					titleLabel.text = value; 
				}
			}
		}

		public string description {
			set {
				if (descriptionLabel.text != value) {
					descriptionLabel.text = value; 
				}
			}
		}

		public string info {
			set {
				if (infoLabel.text != value) {
					infoLabel.text = value; 
				}
			}
		}

		public string buyButton {
			set {
				if (buyButtonLabel.text != value) {
					buyButtonLabel.text = value; 
				}
			}
		}

		public string price {
			set {
				if (priceLabel.text != value) {
					priceLabel.text = value; 
				}
			}
		}

		/// <summary>
		/// With the panel open this returns heightWithInfoPanel, otherwise heightWithoutInfoPanel.
		/// For example, 200 and 120 give 120 right after Awake.
		/// </summary>
		public float height {
			get { 
				return infoPanel.activeSelf ? heightWithInfoPanel : heightWithoutInfoPanel;
			}
		}

		public BoostShopView parent { get; set; }

		#endregion

		#region events
		event Action<BoostType> _onPurchase;
		event Action<BoostType> _onAskForHelp;

		public event Action<BoostType> onPurchase {
			add { _onPurchase += value; }
			remove { _onPurchase -= value; }
		}

		public event Action<BoostType> onAskForHelp {
			add { _onAskForHelp += value; }
			remove { _onAskForHelp -= value; }
		}
		#endregion

		#region implementation

		/// <summary>
		/// The panel starts closed, so the first layout uses heightWithoutInfoPanel.
		/// </summary>
		void Awake () {
			NGUITools.SetActive(infoPanel, false);
		}

		/// <summary>
		/// Activates only the icon at the given index. A value of 1 shows infoIcons[1] and hides
		/// the rest, and an out-of-range value hides all of them.
		/// </summary>
		public int infoIconIndex {
			set {
				for (int i = 0; i < infoIcons.Length; ++i) {
					NGUITools.SetActive(infoIcons[i], i == value);
				}
			}
		}

		#endregion


		#region UI event handlers
		public void OnPurchase() {
			// The buttons invoke the events directly, so a listener must be attached.
			_onPurchase(boostType);
		}

		public void OnAskForHelp() {
			_onAskForHelp(boostType);
		}

		public void OnToggleInfo() {
			NGUITools.SetActive(infoPanel, !infoPanel.activeSelf);
			// parent must be set before the toggle is used; Arrange runs after the panel changes,
			// so it sees the new height.
			parent.Arrange();
		}
		#endregion
	}
}
