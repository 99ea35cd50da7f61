/*
 * Exposes a settable Pitaya FrameUpdateSignal.
 */
using Pitaya;

namespace Alsanor.Hex4
{
	public interface ITickService
	{
		FrameUpdateSignal frameUpdateSignal { get; set; }
	}
}
