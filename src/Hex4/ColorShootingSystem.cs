/*
 * Handles an activated colour-shooting item: it hits every layer at the item's cell, drops
 * ColorShooting, queues an Activated event and the Rainbullet sound, and passes the activation
 * colour, the type id "s", an empty index list and the item's index to the spawn-on-colours
 * signal.
 */
using Entitas;
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.injector.api;

namespace Alsanor.Hex4
{
    public class ColorShootingSystem : ColorHandlingSystem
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
            return new[] { CId.BoardPosition, CId.ColorShooting, CId.Activated };
        }

        protected override void Process(Entity item)
        {
            var index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
            var colorId = GetColorId(item);

            HitItem(item);
            item.RemoveComponent(CId.ColorShooting);

            var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);

            var itemEvent = new ItemEvents.Event
            {
                id = ItemEventId.Activated
            };
            itemEvents.events.Add(itemEvent);

            var indices = new List<int>();
            // The colour goes in a ReturnValue wrapper a listener could replace, but the result is
            // not read back here.
            spawnItemOnColors.Dispatch(new ReturnValue<ColorId> { value = colorId }, "s", indices, index);

            var playSound = item.AddComponent<PlaySound>(CId.PlaySound);
            playSound.audioId = AudioId.Rainbullet;
        }
    }
}
