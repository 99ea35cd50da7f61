/*
 * Declares a view whose only member is a cancel event.
 */
using System;
using UnityEngine.UI;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface ISendEnergyRequestView : IWireableView, IMediatableView
	{
		event Action onCancel;
	}
}
