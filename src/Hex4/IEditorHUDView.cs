/*
 * Declares the level editor HUD. It raises brush, play, close, add and subtract events, plus int
 * events that cycle or set brushes and categories. It shows a brush sprite, takes category KeyCode
 * bindings, and exposes its visibility.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IEditorHUDView : IWireableView
	{
		event Action onSelectBrush;
		event Action onPlay;
		event Action<bool> onClose;
		event Action onAdd;
		event Action onSubtract;

		event Action<int> onCycleBrush;
		event Action<int> onCycleCategory;
		event Action<int> onSetBrush;
		event Action<int> onSetCategory;

		void SetBrush(string spriteId);

		IList<KeyCode> categoryKeys { set; }
		bool isVisible { get; set; }
	}
}
