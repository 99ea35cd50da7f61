/*
 * Displays the boost purchase popup near the tapped boost: name, description, icon, one- and
 * three-item prices, and a discount label. Several text setters accept a value but change nothing
 * on screen. The close and purchase buttons take a 0.4 second UI lock, then raise their event
 * through a DelayInvoke coroutine. Add-currency raises its event right after the lock.
 */
using UnityEngine;
using System;

namespace Alsanor.Hex4 {
	public class BoostPurchaseView : WireableView, IBoostPurchaseView {
		
		#region listener event
		event Action _onClose;
        event Action<int> _onPurchase;
		event Action _onAddCurrency;

		public UILabel nameLabel;
		public UILabel descrLabel;
		public GameObject arrow;
		public GameObject windowNode;
		public UISprite itemIcon;

		public UILabel price1Label, price3Label, discountLabel;

		public event Action onClose {
			add {_onClose += value;}
			remove {_onClose -= value;}
		}

		public event Action<int> onPurchase {
			add {_onPurchase += value;}
			remove {_onPurchase -= value;}
		}

		public event Action onAddCurrency {
			add {_onAddCurrency += value;}
			remove {_onAddCurrency -= value;}
		}

		public string titleText { set { } }

		public string captionText { set { } }

		public string timerText { set { } }

		public string buttonText { set { } }

		public string buttonPrice { set { } }

		public string itemName {
			set {
				nameLabel.text = value;
			}
		}
		
		public string itemDescr {
			set {
				descrLabel.text = value;
			}
		}
		
		public string iconName {
			set {
				itemIcon.spriteName = value;
			}
		}

		public string price1 {
			set {
				price1Label.text = value;
			}
		}

		public bool showDiscount {
			set {
				discountLabel.gameObject.SetActive(value);
			}
		}

		public string discountRate {
			set {
				discountLabel.text = value;
			}
		}

		public string price3 {
			set {
				price3Label.text = value;
			}
		}
		#endregion

		#region UI event
		public void OnClose() {
			if ( !LockUI(0.4f) ) return;
			// A tap while the lock is held returns early, so the event is raised once per lock.
			StartCoroutine(DelayInvoke(_onClose));
		}

        public void OnPurchase() {
            if (!LockUI(0.4f)) return;
            StartCoroutine(DelayInvoke(()=> {
                // Both purchase buttons share onPurchase and differ only in the count: 1 here, 3
                // below.
                _onPurchase(1);
            }));
		}

        public void OnPurchase3() {
            if (!LockUI(0.4f)) return;
            StartCoroutine(DelayInvoke(()=> {
                _onPurchase(3);
            }));
		}

		public void OnAddCurrency()	{
			if ( !LockUI(0.4f) ) return;
			// Unlike the other buttons, this one is raised immediately, without DelayInvoke.
			_onAddCurrency();
		}
		#endregion

		public void SetPos (int x, int y) {
			// The window moves 60 units right when x is past 440. x = 500, y = 100 puts the window
			// at (130, 330) and the arrow at (496, 205); x = 440 keeps the window at x 70.
			windowNode.transform.localPosition = new Vector3(70 + (x <= 440 ? 0 : 60), y + 230);
			arrow.transform.localPosition = new Vector3(x - 4, y + 105);
		}

		public int infoIconIndex {
			set {
			}
		}
	}
}
