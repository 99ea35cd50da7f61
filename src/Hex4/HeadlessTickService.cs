/*
 * Tick service that only holds an injected frame-update signal.
 */
namespace Alsanor.Hex4
{
    public class HeadlessTickService : ITickService
    {
        [Inject]
        public FrameUpdateSignal frameUpdateSignal { get; set; }
    }
}
