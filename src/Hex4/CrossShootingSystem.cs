/*
 * Fires a two-line shot from the activated item along directions 1 and 2, collected into one list,
 * then shoots those cells, schedules delayed animations offset by any ItemEventsBaseDelay, and
 * records an Activated event listing NORTH_WEST and NORTH_EAST plus the Bulletstar sound at the
 * same delay.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using strange.extensions.injector.api;

namespace Alsanor.Hex4
{
    public class CrossShootingSystem : ShootingSystem
    {
        [Inject]
        public IPassiveSkillDataPerRound_Game passiveSkillDataPerRound_Game { get; set; }

        protected override int[] GetTypeIds()
        {
            return new[] { CId.BoardPosition, CId.CrossShooting, CId.Activated };
        }

        protected override void Process(Entity item)
        {
            item.RemoveComponent(CId.CrossShooting);
            var index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
            var indices = new List<int>();

            // The loop runs for i = 1 and i = 2 only, appending two direction lines to the same
            // list.
            for (int i = 1; i < 3; i = i + 1)
            {
                CollectIndices(index, i, indices);
            }

            var delay = 0f;
            if (item.HasComponent(CId.ItemEventsBaseDelay))
            {
                delay = item.GetComponent<Delay>(CId.ItemEventsBaseDelay).delay;
            }

            Shoot(index, indices, true);
            animationHelper.AddDelayedAnimation(index, indices, settings.bulletAnimationDelay, delay);

            var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);

            var itemEvent = new ItemEvents.Event
            {
                id = ItemEventId.Activated
            };
            itemEvent.options["directions"] = new[] { BoardNeighbors.NORTH_WEST, BoardNeighbors.NORTH_EAST };
            itemEvent.delay = delay;

            itemEvents.events.Add(itemEvent);

            var playSound = item.AddComponent<PlaySound>(CId.PlaySound);
            playSound.audioId = AudioId.Bulletstar;
            playSound.delay = delay;

            // The companion flag is updated and the marker dropped, so the item is counted once.
            if (item.HasComponent(CId.Companion_Skill_Add))
            {
                passiveSkillDataPerRound_Game.UpdateCompanionFlag();
                item.RemoveComponent(CId.Companion_Skill_Add);
            }
        }
    }
}
