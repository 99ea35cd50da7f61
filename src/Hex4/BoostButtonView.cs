/*
 * Button for one boost slot. Its setters switch the lock icon, the amount or add backgrounds, the
 * label, the discount badge and a radial refill overlay. The index is set in the inspector, and
 * the mediator reads it to pick the stage item.
 */
using Alsanor.Hex4;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class BoostButtonView : Alsanor.Strange.Mediators.MediatableView, IBoostButtonView
    {
        public UILabel buttonLabel;
        public UISprite refillOverlay;
        public GameObject amountBackground;
        public GameObject addBackground;
        public GameObject unlockIcon;
        public GameObject amountOrAddGroup;
        public UISprite icon;
        public UIButton button;
        public UILabel discountLabel;
        public int _index;

		/// <summary>
		/// Locked shows only the lock icon and disables the button. Unlocked shows the amount group
		/// and enables the button.
		/// </summary>
		public bool unlocked
		{
			set{
                NGUITools.SetActive(unlockIcon,!value);
                NGUITools.SetActive(amountOrAddGroup,value);
                button.isEnabled = value;
			}
		}

        public int index {
            get {
                return _index;
            }
        }

        public bool showDiscount{
            set{
                discountLabel.gameObject.SetActive(value);
            }
        }
        public string discountRate
        {
             private get;set;
        }

        public bool showAmount
		{
			set{
				NGUITools.SetActive(amountBackground, value);
				NGUITools.SetActive(addBackground, !value);
			}
		}
		
		public string label
		{
			set {
				buttonLabel.text = value;
			}
		}
		
		/// <summary>
		/// The overlay fill is the inverse of the ratio. At 0 the overlay is full, at 0.25 it fills
		/// 0.75, and at 1 or above the overlay is hidden.
		/// </summary>
		public float refillRatio
		{
			set {
                NGUITools.SetActive(refillOverlay.gameObject, value < 1f);
				refillOverlay.fillAmount = 1f - value;
			}
		}

        public void SetIcon (string iconstr)
        {
			icon.spriteName = iconstr;
        }
	}
}
