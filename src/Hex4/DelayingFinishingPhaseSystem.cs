/*
 * Counts down the DelayFinishingPhase delay by the ticker delta and removes the component once the
 * time left drops below the phase cross duration rather than zero; with a 0.5 cross duration and a
 * 2.0 start, removal comes once less than 0.5 remains.
 */
using strange.extensions.injector.api;

namespace Alsanor.Hex4
{
    public class DelayingFinishingPhaseSystem : Hex4System
    {
        [Inject]
        public ITimeTicker timeTicker { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        protected override int[] GetTypeIds()
        {
            return new int[] { CId.DelayFinishingPhase };
        }

        protected override void Process(Entitas.Entity item)
        {
            var delay = item.GetComponent<Delay>(CId.DelayFinishingPhase);
            delay.delay -= timeTicker.delta;

            if (delay.delay < settings.phaseCrossDuration)
            {
                item.RemoveComponent(CId.DelayFinishingPhase);
            }
        }
    }
}
