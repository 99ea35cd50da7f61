using System;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The board's view (the prefab Prefabs/Game/Board): the views of the board's entities are
	/// made under it from their prefabs, and a touch area (PrefabAssetPath.TOUCH_COLLIDER) on each
	/// cell takes the player's touches by cell: a touch lifted on the cell it went down on is a
	/// tap, one that went on to another cell is a drag from the first cell to that one.
	/// </summary>
	public class BoardView : MediatableView, IBoardView
	{
		public event Action<int> onDragStarted;
		public event Action<int, int> onDragged;
		public event Action<int> onTapped;

		public bool acceptingInput { get; set; }

		private int _touchedIndex = -1;

		public IComponentView CreateViewComponent(string resource, string name = null)
		{
			GameObject item = Instantiate(Resources.Load<GameObject>(resource));
			item.transform.SetParent(transform, false);
			if (name != null)
			{
				item.name = name;
			}
			return item.GetComponent<ComponentView>();
		}

		public void AddTouchCollider(float x, float y, int index)
		{
			GameObject touch = Instantiate(Resources.Load<GameObject>(PrefabAssetPath.TOUCH_COLLIDER));
			touch.transform.SetParent(transform, false);
			touch.transform.localPosition = new Vector3(x, y, 0f);
			touch.name = index.ToString();
		}

		/// <summary>
		/// A finger down on the cell's touch area.
		/// </summary>
		public void OnTouchDown(int index)
		{
			_touchedIndex = index;
			if (onDragStarted != null)
			{
				onDragStarted(index);
			}
		}

		/// <summary>
		/// The finger lifted on the cell's touch area.
		/// </summary>
		public void OnTouchUp(int index)
		{
			int from = _touchedIndex;
			_touchedIndex = -1;
			if (from == index && onTapped != null)
			{
				onTapped(index);
			}
			else if (from >= 0 && from != index && onDragged != null)
			{
				onDragged(from, index);
			}
		}
	}
}
