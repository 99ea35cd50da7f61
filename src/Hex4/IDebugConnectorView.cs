/*
 * Declares a debug view carrying settable win and loss signals.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IDebugConnectorView : IMediatableView
	{
		HandleWinSignal winSignal { get; set; }
		HandleLossSignal lossSignal { get; set; }

	}
}
