/*
 * Editor level list panel. The view raises select, delete, new, clone, up, down, action and go-to
 * events. The mediator adds rows, marks selection, scrolls by a direction and calls CleanUp.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{

	public interface ILevelListView : IWireableView,Strange.Mediators.IMediatableView
	{
		event Action<int> onSelected;

		event Action onDelete;
		event Action onNew;
		event Action onClone;
		event Action onUp;
		event Action onDown;
		event Action onTriggerLevelAction;
		event Action<int> onGoTo;

		void AddItem(int index, string title, int levelNum);

		void UpdateScrollView(int dir);

		void SetSelectedItem(int index, bool isSelected);

		void CleanUp();

		bool isVisible { get; set; }
}
}
