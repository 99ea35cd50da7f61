using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// One booster slot of the pre-start screen: the stage item it offers (itemData; null for an
	/// empty slot), whether it is toggled on for the level, and whether it is the highlighted one.
	/// An owned booster shows its stock in num_label; one that must be bought shows its price and
	/// currency.
	/// </summary>
	public class BuffItemStateController : MonoBehaviour
	{
		private const string CURRENCY_ICON = "hud_d_icon";
		private const string COIN_ICON = "hud_c_icon";

		public enum BuffToggleState
		{
			UnToggle,
			Toggled
		}

		public enum BuffItemBGState
		{
			UnSelect,
			Select
		}

		public UISprite iconSprite;
		public UILabel num_label;
		public GameObject numNode;
		public UILabel costLabel;
		public UISprite costIcon;
		public GameObject costNode;
		public GameObject toggledMark;
		public GameObject selectBG;
		public GameObject unselectBG;
		public GameObject emptyNode;
		public GameObject discountMark;

		[HideInInspector]
		public Custem_Level_Item itemData;

		public BuffToggleState currentToggleState { get; private set; }

		public bool isSelected
		{
			get { return itemData != null && currentToggleState == BuffToggleState.Toggled; }
		}

		public void SetBuffInfo(Custem_Level_Item data)
		{
			itemData = data;
			NGUITools.SetActive(emptyNode, data == null);
			if (data == null)
			{
				NGUITools.SetActive(numNode, false);
				NGUITools.SetActive(costNode, false);
				NGUITools.SetActive(discountMark, false);
				if (iconSprite != null)
				{
					iconSprite.spriteName = string.Empty;
				}
				SetBuffToggle(BuffToggleState.UnToggle);
				return;
			}

			if (iconSprite != null)
			{
				iconSprite.spriteName = data.item_icon;
			}
			bool owned = data.num > 0;
			NGUITools.SetActive(numNode, owned);
			NGUITools.SetActive(costNode, !owned);
			if (num_label != null)
			{
				num_label.text = data.num.ToString();
			}
			if (costLabel != null)
			{
				costLabel.text = data.item_cost.ToString();
			}
			if (costIcon != null)
			{
				// costtype 1 is premium currency, anything else coins (as PreStartView pays).
				costIcon.spriteName = data.costtype == 1 ? CURRENCY_ICON : COIN_ICON;
			}
			NGUITools.SetActive(discountMark, !owned && data.IsDiscount);
		}

		/// <summary>
		/// Flips the toggle.
		/// </summary>
		public void SetBuffToggle()
		{
			SetBuffToggle(currentToggleState == BuffToggleState.Toggled ? BuffToggleState.UnToggle : BuffToggleState.Toggled);
		}

		public void SetBuffToggle(BuffToggleState state)
		{
			currentToggleState = state;
			NGUITools.SetActive(toggledMark, state == BuffToggleState.Toggled);
		}

		public void SetBGState(BuffItemBGState state)
		{
			NGUITools.SetActive(selectBG, state == BuffItemBGState.Select);
			NGUITools.SetActive(unselectBG, state == BuffItemBGState.UnSelect);
		}
	}
}
