/*
 * Declares an internal view that adds brushes by index and sprite id and raises a close event and
 * an int select event.
 */
using System;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	internal interface ISelectBrushView : IWireableView, IMediatableView
	{
		event Action onClose;
		event Action<int> onSelect;

		void AddBrush (int index, string spriteId);
	}
}
