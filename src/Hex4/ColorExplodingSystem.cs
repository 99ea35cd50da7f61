/*
 * Handles an activated exploding colour item: it hits every layer at the item's cell, drops
 * ColorExploding, queues an Activated event and the Rainbomb sound, and passes the activation
 * colour, the type id "b", an empty index list and the item's own index to the spawn-on-colours
 * signal.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using strange.extensions.injector.api;

namespace Alsanor.Hex4
{
    public class ColorExplodingSystem : ColorHandlingSystem
    {
        [Inject]
        public SpawnItemOnColorsSignal spawnItemOnColors { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }

        [Inject]
        public IItemFactory itemFactory { get; set; }

        protected override int[] GetTypeIds()
        {
            return new[] { CId.BoardPosition, CId.ColorExploding, CId.Activated };
        }

        protected override void Process(Entity item)
        {
            var index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
            var colorId = GetColorId(item);

            HitItem(item);
            item.RemoveComponent(CId.ColorExploding);

            var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);

            var itemEvent = new ItemEvents.Event
            {
                id = ItemEventId.Activated
            };
            itemEvents.events.Add(itemEvent);

            var indices = new List<int>();
            // The colour travels in a ReturnValue wrapper that a listener could replace, but the
            // value is not read back here.
            spawnItemOnColors.Dispatch(new ReturnValue<ColorId> { value = colorId }, "b", indices, index);

            var playSound = item.AddComponent<PlaySound>(CId.PlaySound);
            playSound.audioId = AudioId.Rainbomb;
        }
    }
}
