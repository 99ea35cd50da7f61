using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// One package row of the currency shop. AddCurrencyView fills the labels; a tap on the row
	/// raises onItemSelected with the package's index.
	/// </summary>
	public class AddCurrencyListItemView : MonoBehaviour
	{
		public event Action<int> onItemSelected;

		public UILabel priceLabel;
		public UILabel amountLabel;
		public UILabel amountLabelSub;
		public UILabel bonusLabel;
		public UILabel discountLabel;
		public GameObject saleNode;
		public UISprite iconSprite;
		/// <summary>
		/// Marks a package that can be bought only once.
		/// </summary>
		public GameObject onlyFirstNode;

		[HideInInspector]
		public int index;

		public void DisplaySprite(string iconId, bool onlyFirst)
		{
			if (iconSprite != null)
			{
				iconSprite.spriteName = iconId;
			}
			NGUITools.SetActive(onlyFirstNode, onlyFirst);
		}

		public void OnClick()
		{
			if (onItemSelected != null)
			{
				onItemSelected(index);
			}
		}
	}
}
