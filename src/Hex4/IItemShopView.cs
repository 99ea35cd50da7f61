/*
 * Item shop dialog contract with only cancel and item-selection events.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IItemShopView : IWireableView, Strange.Mediators.IMediatableView
	{
		event Action onCancel;
		event Action onSelectItem;
	}
}
