using Pitaya;
using Alsanor.Strange.Utils;

namespace Alsanor.Hex4
{
	public interface ITickService
	{
		FrameUpdateSignal frameUpdateSignal { get; set; }
	}
}
