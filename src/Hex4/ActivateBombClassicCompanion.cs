/*
 * Places a black-hole special on the chosen tile and makes every item with Hitpoints on the
 * neighbouring tiles spiral into it. It overrides the InitSpecial hook of
 * ActivatePlaceSpecialCompanion. InitSpecial sets the skill type, turns the given entity into the
 * black hole and marks it Activated. It then uses AttachSpiralInEvent to queue a SpiralIn event on
 * each qualifying neighbour item.
 */
using Entitas;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class ActivateBombClassicCompanion : ActivatePlaceSpecialCompanion
    {
        protected override void InitSpecial(Entity item, int index)
        {
            skillType = CompanionTypeId.BombClassic;

            itemFactory.InitBlackHole(item, index);
            item.AddComponent<Activated>(CId.Activated);

            // Only the items on the neighbouring tiles are considered, so items on the centre tile
            // get no spiral event.
            var neighborIndices = board.GetNeighborIndices(index);
            var totalIndexDelay = .0f;
            for (var i = 0; i < neighborIndices.Count; i++)
            {
                var neighborIndex = neighborIndices[i];
                var items = board.GetItemsAt(neighborIndex);

                foreach (var neighborItem in items)
                {
                    // Items without Hitpoints on a neighbouring tile are left where they are.
                    if (neighborItem.HasComponent(CId.Hitpoints))
                    {
                        AttachSpiralInEvent(neighborItem, index, totalIndexDelay);
                    }
                }
            }
        }

        void AddToObjective(Entity item)
        {
            var itemType = item.GetComponent<ItemType>(CId.ItemType);
            objectives.AddType(itemType.id, 1);
            if (item.HasComponent(CId.ItemColor))
            {
                var itemColor = item.GetComponent<ItemColor>(CId.ItemColor);
                objectives.AddColor(itemColor.id, 1);
            }
        }

        /// <summary>
        /// Queues a SpiralIn event that targets the screen position of index. The event's delay is
        /// the item's base delay plus delay. The item's ItemEventsBaseDelay then grows by delay +
        /// 1, so a call with delay 0 raises it by 1.
        /// </summary>
        void AttachSpiralInEvent(Entity item, int index, float delay)
        {
            var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var eventDefinition = new ItemEvents.Event
            { 
                id = ItemEventId.SpiralIn,
                options = new Dictionary<string, object> { { "targetPosition", board.GetScreenPos(index) } }
            };

            eventDefinition.AddBaseDelay(item);
            eventDefinition.delay += delay;

            itemEvents.events.Add(eventDefinition);

            var itemEventsDelayComponent = item.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
            itemEventsDelayComponent.delay += delay + 1;
        }
    }
}
