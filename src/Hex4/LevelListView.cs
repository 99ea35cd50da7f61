/*
 * Builds the NGUI scroll list of level rows from a prefab, lays them out vertically, and forwards
 * row clicks and button presses as events. Rows are recreated on every refresh: CleanUp destroys
 * them, then AddItem is called once per level in order. Because of this, a row's slot in
 * _displayedItems matches the index that SetSelectedItem receives. Selecting a row also scrolls
 * the list to it, and while the view is visible, PageUp and PageDown scroll it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public class LevelListView : WireableView, ILevelListView
	{		
		// references
		public UIScrollView scrollView;
		public UILabel goLevel;
		public LevelListItem itemPrefab;
		
		// layout props
		public int spacing;
		public int itemsXOffset;
		const int itemsYOffset = 840;

		/// <summary>
		/// Rows are stored in the order they were added, which is the index used by
		/// SetSelectedItem.
		/// </summary>
		private List<LevelListItem> _displayedItems = new List<LevelListItem>();
		public HashSet<KeyCode> levelKeys 
		{ 
			private get; 
			set;
		}
		
		public bool isVisible
		{
			get;
			set;
		}
	
		// events
		public event System.Action<int> onSelected = delegate {};
		public event System.Action onDelete = delegate {};
		public event System.Action onNew = delegate {};
		public event System.Action onClone = delegate {};
		public event System.Action onUp = delegate {};
		public event System.Action onDown = delegate {};
		public event System.Action<int> onGoTo = delegate {};
		public event System.Action onTriggerLevelAction = delegate {};
		public event System.Action<KeyCode> onLevelKey = delegate {};
		
		// view updates
		public void AddItem(int index, string title, int levelNum)
		{
			GameObject itemObj = NGUITools.AddChild(scrollView.gameObject, itemPrefab.gameObject);
			itemObj.name = index.ToString();
		
			UIDragScrollView dragScrollView = itemObj.GetComponent<UIDragScrollView>();
			dragScrollView.scrollView = scrollView;
		
			LevelListItem item = itemObj.GetComponent<LevelListItem>();
			item.index = index;
			item.title = title;
			item.level = levelNum;
			item.onSelected += OnSelected;
		
			UISprite sprite = itemObj.GetComponent<UISprite>();
			Vector3 pos = sprite.transform.localPosition;
			pos.x = itemsXOffset;
			// Each row sits below the previous one. With sprite.height 100 and spacing 8, index 2
			// gets y = -2 * 108 + 840 = 624.
			pos.y = -index * (sprite.height + spacing) + itemsYOffset;
			sprite.transform.localPosition = pos;			
		
			_displayedItems.Add(item);
		}
		
		public void CleanUp()
		{
			for (int i = 0, j = _displayedItems.Count; i < j; i++)
			{
				LevelListItem item = _displayedItems[i];
				// Each row is unsubscribed before it is destroyed, and clearing the list lets the
				// next AddItem run start again at slot 0.
				item.onSelected -= OnSelected;
				GameObject.DestroyImmediate(item.gameObject);
			}
			_displayedItems.Clear();
		}
		
		void OnSelected(int index)
		{
			onSelected(index);
		}
		
		public void OnDelete()
		{
			onDelete();
		}
		
		public void OnNew()
		{
			onNew();
		}
		
		public void OnClone()
		{
			onClone();
		}
		
		public void OnUp()
		{
			onUp();
		}
		
		public void OnDown()
		{
			onDown();
		}
		
		public void GoToLevel()
		{
		  if(!(string.IsNullOrEmpty(goLevel.text)))
		  {
		  	// An empty field is skipped. Text that is not a whole number makes int.Parse throw a
		  	// FormatException.
		  	int index = int.Parse(goLevel.text);
			onGoTo(index);
		  }
		}
		
		void Goto(int index)
		{
			UIPanel panel = scrollView.GetComponent<UIPanel>();
			Vector3 pos = transform.localPosition; 	
			// For example, index 5 moves the scroll view to y = 5 * 208 - 940 = 100, and the next
			// line sets the clip offset y to -100 - 80 = -180.
			scrollView.transform.localPosition = new Vector3(pos.x,(index  * 208) -940 ,pos.z);
			panel.clipOffset = new Vector2(panel.clipOffset.x, -scrollView.transform.localPosition.y-80);

			if( index < 9)
			{
				scrollView.ResetPosition();
			}
		} 

		public void UpdateScrollView(int dir)
		{
			scrollView.Scroll(dir*10);
		}
		
		public void SetSelectedItem(int index, bool isSelected)
		{
			_displayedItems[index].isSelected = isSelected;
			// The list scrolls to the row on deselection as well as selection.
			Goto(index);
		}
		
		public void TriggerLevelAction()
		{
			if( onTriggerLevelAction != null)
			{
				onTriggerLevelAction();
			}
		}
		
		void Update()
		{
			if (isVisible)
			{
				// The scroll step grows with the list: for example, 20 rows scroll by 13 per key
				// press.
				float scrollViewScrollTime = _displayedItems.Count * 0.65f;
				
				if (Input.GetKeyDown(KeyCode.PageUp))
				{
					scrollView.Scroll(scrollViewScrollTime);
				}
				if (Input.GetKeyDown(KeyCode.PageDown))
				{
					scrollView.Scroll(-scrollViewScrollTime);
				}
				foreach (KeyCode keyCode in levelKeys)
				{
					if (Input.GetKeyDown(keyCode))
					{
						onLevelKey(keyCode);
						// Only the first pressed key found is reported. The order of a HashSet is
						// unspecified, so with two keys pressed in one frame, either one may win.
						break;
					}
				}
			}
		}
	}
}
