/*
 * Declares an in-progress purchase view whose only member is a write-only info text.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IPurchaseInProgressView : IWireableView, IMediatableView
	{
		string infoText { set; }
	}
}
