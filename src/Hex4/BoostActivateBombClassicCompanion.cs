/*
 * Turns the chosen item into an activated black hole and queues a spiral-in toward it on every
 * entity with hitpoints in the neighbouring cells. Each spiral-in waits for that entity's existing
 * base delay plus the loop's delay. The entity's base delay is then raised, so events added to it
 * afterwards wait for the spiral.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class BoostActivateBombClassicCompanion : BoostPlaceSpecialCompanion
    {
        protected override void InitSpecial(Entity item, int index)
        {
            itemFactory.InitBlackHole(item, index);
            item.AddComponent<Activated>(CId.Activated);

            // Neighbours are visited in the order GetNeighborIndices returns them, and every
            // entity in a cell that has hitpoints is pulled in, whatever its layer.
            IList<int> indexList = board.GetNeighborIndices(index);
            float delayInterval = 0.0f;
            for (int i = 0; i < indexList.Count; i++)
            {
                int neighborIndex = indexList[i];
                IList<Entity> items = board.GetItemsAt(neighborIndex);

                foreach (Entity neighborItem in items)
                {
                    if (neighborItem.HasComponent(CId.Hitpoints))
                    {
                        AttachSpiralInEvent(neighborItem, index, delayInterval);
                        
                    }
                }
                delayInterval += delayInterval;
            }
        }

        /// <summary>
        /// AddBaseDelay runs before the extra delay is added, so the event waits for both. The base
        /// delay component then grows by delay plus 0.1 seconds; with a delay of 0, any later event
        /// on this item is pushed back by 0.1 seconds.
        /// </summary>
        private void AttachSpiralInEvent(Entity item, int index, float delay)
        {
            ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            ItemEvents.Event spiralInEvent = new ItemEvents.Event()
            {
                id = ItemEventId.SpiralIn,
                options = new Dictionary<string, System.Object>()
                {
                    { "targetPosition", board.GetScreenPos(index)}
                }
            };

            spiralInEvent.AddBaseDelay(item);
            spiralInEvent.delay += delay;

            itemEvents.events.Add(spiralInEvent);

            Delay delayComponent = item.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
            delayComponent.delay += delay+0.1f;
        }
    }
}
