using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Scroll list of the my page's item and background pickers: one row (itemPrefab, a
	/// MyPage_UI_Item named after its id) per entry under grid. A row's NewTip marks the newest
	/// item or background; an entry with an empty icon is the gacha entry.
	/// </summary>
	public class MypageScrollView : MonoBehaviour
	{
		public UIGrid grid;
		public UIScrollView scrollView;
		public GameObject itemPrefab;

		private readonly List<MyPage_UI_Item> _rows = new List<MyPage_UI_Item>();

		/// <summary>
		/// Item picker: the items of the background, the selected ones marked selected.
		/// </summary>
		public void SetItems(List<IAvatarItem> items, List<int> selectItems, int newItem)
		{
			Clear();
			foreach (IAvatarItem item in items)
			{
				MyPage_UI_Item row = AddRow(item.id, item.icon_name, newItem);
				if (row != null && item.id != 0)
				{
					bool selected = selectItems != null && selectItems.Contains(item.id);
					row.SetState(selected ? MyPage_UI_Item.SelectState.Select : MyPage_UI_Item.SelectState.Unselect);
				}
			}
			Reposition();
		}

		/// <summary>
		/// Background picker: id and thumbnail pairs, the current background selected.
		/// </summary>
		public void SetItems(List<KeyValuePair<int, string>> bgThumbs, int currentBg, int newBg)
		{
			Clear();
			foreach (KeyValuePair<int, string> thumb in bgThumbs)
			{
				MyPage_UI_Item row = AddRow(thumb.Key, thumb.Value, newBg);
				if (row != null)
				{
					row.SetState(thumb.Key == currentBg ? MyPage_UI_Item.SelectState.Select : MyPage_UI_Item.SelectState.Unselect);
				}
			}
			Reposition();
		}

		/// <summary>
		/// Unselects every row (before a background row is selected).
		/// </summary>
		public void ResetState()
		{
			foreach (MyPage_UI_Item row in _rows)
			{
				if (row != null && row.itemID != 0)
				{
					row.SetState(MyPage_UI_Item.SelectState.Unselect);
				}
			}
		}

		public void Clear()
		{
			_rows.Clear();
			if (grid != null)
			{
				NGUITools.DestroyChildren(grid.transform);
			}
		}

		private MyPage_UI_Item AddRow(int id, string icon, int newID)
		{
			if (grid == null || itemPrefab == null)
			{
				return null;
			}
			GameObject go = NGUITools.AddChild(grid.gameObject, itemPrefab);
			go.name = id.ToString();
			go.SetActive(true);
			MyPage_UI_Item row = go.GetComponent<MyPage_UI_Item>();
			if (row == null)
			{
				return null;
			}
			row.itemID = id;
			row.SetItem(icon);
			NewTip newTip = go.GetComponentInChildren<NewTip>();
			if (newTip != null)
			{
				newTip.SetState(id != 0 && id == newID);
			}
			_rows.Add(row);
			return row;
		}

		private void Reposition()
		{
			if (grid != null)
			{
				grid.Reposition();
			}
			if (scrollView != null)
			{
				scrollView.ResetPosition();
			}
		}
	}
}
