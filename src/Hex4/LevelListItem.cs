/*
 * Shows one row of the level list: it tints the background when selected, shows the level number
 * and title, and reports its stored row index when clicked.
 */
using UnityEngine;
using System;

namespace Alsanor.Hex4
{	
	public class LevelListItem : MonoBehaviour
	{
		public UISprite background;
		
		
		private int _index;
		private int _level;
		public UILabel indexLabel;

		public UILabel titleLabel;
	
		public event Action<int> onSelected = delegate {};
	
		// state
		public bool isSelected
		{
			set
			{
				// A selected row gets a green tint, and an unselected row goes back to white.
				Color color = (value) ? new Color(0.5F, 0.8F, 0.5F) : new Color(1.0F, 1.0F, 1.0F);
				background.color = color;

			}	
		}

		public int index
		{
			set
			{
				// Holds the row position assigned by LevelListView.AddItem. OnClick sends it back,
				// so it must match the row's slot in the view's list.
				_index = value;
			}
			get
			{
				return _index;
			}
		}
		
		public int level
		{
			set
			{
				_level =  value;
				// The label shows the level number, which is not the row index.
				indexLabel.text = _level.ToString();
			}
			get
			{
				return _level;
			}
		}
		
		public string title
		{
			set 
			{ 
				titleLabel.text = value;
			}
		}
		
		public void OnClick()		
		{
			onSelected(index);
		}
	}
}
