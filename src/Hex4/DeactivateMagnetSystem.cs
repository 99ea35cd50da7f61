/*
 * Switches a magnet off when it takes damage: the damage, blocking and swap-blocking components
 * are removed and a Deactivated event carrying the item's base delay is queued.
 */
using strange.extensions.injector.api;

namespace Alsanor.Hex4
{
    public class DeactivateMagnetSystem : Hex4System
    {
        protected override int[] GetTypeIds()
        {
            return new int[] { CId.Magnet, CId.Damage };
        }

        protected override void Process(Entitas.Entity item)
        {
            item.RemoveComponent(CId.Damage);
            item.RemoveComponent(CId.Blocking);
            item.RemoveComponent(CId.SwapBlocking);

            var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);

            var evt = new ItemEvents.Event
            {
                id = ItemEventId.Deactivated
            };
            evt.AddBaseDelay(item);

            itemEvents.events.Add(evt);
        }
    }
}
