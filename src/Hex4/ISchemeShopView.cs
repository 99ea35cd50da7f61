/*
 * Declares a shop view whose only member is a cancel event.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface ISchemeShopView : IWireableView, IMediatableView
	{
		event Action onCancel;
	}
}
