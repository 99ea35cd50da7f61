using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The coin shop: one row (AddCurrencyListItemView) per coin package, priced in premium
	/// currency; during a sale the discount packages are shown with the original amount beside
	/// them. A tap on a row raises onBuyCoin with its index. A row's bonus line is addMore filled
	/// with the package's bonus coins ("+{0} bonus"), or addNoMore for a package without bonus.
	/// </summary>
	public class AddCoinView : WireableView, IAddCoinView
	{
		public event Action onClose;
		public event Action<int> onBuyCoin;

		public UIGrid grid;
		public GameObject listItemPrefab;

		private readonly List<AddCurrencyListItemView> _rows = new List<AddCurrencyListItemView>();
		private string _addMore = string.Empty;
		private string _addNoMore = string.Empty;

		public string addMore
		{
			set { _addMore = value ?? string.Empty; }
		}

		public string addNoMore
		{
			set { _addNoMore = value ?? string.Empty; }
		}

		public void UpdateCoinPackages(IList<CoinPackage> packages, IList<CoinPackage> discountPackages, ILocalizationService localization, bool isDiscount)
		{
			Clear();
			int count = packages != null ? packages.Count : 0;
			for (int i = 0; i < count && grid != null && listItemPrefab != null; i++)
			{
				CoinPackage origin = packages[i];
				CoinPackage package = isDiscount && discountPackages != null && i < discountPackages.Count ? discountPackages[i] : origin;

				GameObject go = NGUITools.AddChild(grid.gameObject, listItemPrefab);
				go.name = i.ToString();
				go.SetActive(true);
				AddCurrencyListItemView row = go.GetComponent<AddCurrencyListItemView>();
				if (row == null)
				{
					continue;
				}
				row.index = i;
				row.priceLabel.text = package.price.ToString();
				row.amountLabel.text = package.amountGained.ToString();
				row.bonusLabel.text = package.subGained > 0 ? string.Format(_addMore, package.subGained) : _addNoMore;
				bool sale = isDiscount && package != origin;
				NGUITools.SetActive(row.saleNode, sale);
				row.discountLabel.text = sale && origin.price > package.price && origin.price > 0
					? (100 - package.price * 100 / origin.price) + "%OFF"
					: string.Empty;
				row.amountLabelSub.text = localization != null ? localization.GetText("shop_number") : string.Empty;
				row.onItemSelected += OnItemSelected;
				_rows.Add(row);
			}
			if (grid != null)
			{
				grid.Reposition();
			}
		}

		public void OnClose()
		{
			if (onClose != null && LockUI(0.4f))
			{
				StartCoroutine(DelayInvoke(onClose));
			}
		}

		private void OnItemSelected(int index)
		{
			if (onBuyCoin != null && LockUI(1.5f))
			{
				StartCoroutine(DelayInvoke(() => onBuyCoin(index)));
			}
		}

		private void Clear()
		{
			foreach (AddCurrencyListItemView row in _rows)
			{
				if (row != null)
				{
					row.onItemSelected -= OnItemSelected;
				}
			}
			_rows.Clear();
			if (grid != null)
			{
				NGUITools.DestroyChildren(grid.transform);
			}
		}
	}
}
