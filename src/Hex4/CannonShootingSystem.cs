/*
 * Fires a cannon shot along the direction the item is currently rotated to, not one derived from
 * an activation source, and removes Activated rather than CannonShooting, so the cannon component
 * stays on the item. Shot cells get delayed animations offset by any ItemEventsBaseDelay, an
 * existing Activated event is reused when present, and items marked DissolveAfterActivation also
 * get a Dissolve event and are removed and scored.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using strange.extensions.injector.api;

namespace Alsanor.Hex4
{
    public class CannonShootingSystem : ShootingSystem
    {
        [Inject]
        public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }


        [Inject]
        public IPassiveSkillDataPerRound_Game passiveSkillDataPerRound_Game { get; set; }

        protected override int[] GetTypeIds()
        {
            return new[] { CId.BoardPosition, CId.CannonShooting, CId.Rotating, CId.Activated };
        }

        protected override void Process(Entity item)
        {
            item.RemoveComponent(CId.Activated);
            var index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
            var direction = item.GetComponent<Rotating>(CId.Rotating).direction;
            var indices = new List<int>();

            CollectInDirection(index, direction, indices);

            var delay = 0f;

            if (item.HasComponent(CId.ItemEventsBaseDelay))
            {
                delay = item.GetComponent<Delay>(CId.ItemEventsBaseDelay).delay;
            }

            animationHelper.AddDelayedAnimation(index, indices, settings.bulletAnimationDelay, delay);
            Shoot(index, indices);

            var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);

            // Reusing an existing Activated event lets its direction and delay be overwritten
            // instead of adding a second event for the same activation.
            var evt = itemEvents.GetEventByID(ItemEventId.Activated);
            if (evt == null)
            {
                evt = new ItemEvents.Event
                {
                    id = ItemEventId.Activated
                };
            }

            evt.options["directions"] = new[] { direction };
            evt.delay = delay;

            if (item.HasComponent(CId.DissolveAfterActivation))
            {
                itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);

                var itemEvent = new ItemEvents.Event
                {
                    id = ItemEventId.Dissolve
                };
                itemEvent.AddBaseDelay(item);

                itemEvents.events.Add(itemEvent);

                // The options keep the item's view and skip spawning a replacement item.
                removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options
                {
                    removeView = false,
                    spawnItem = false
                });
            }

            var playSound = item.AddComponent<PlaySound>(CId.PlaySound);
            playSound.audioId = AudioId.Bullet;
            playSound.delay = delay;

            if (item.HasComponent(CId.Companion_Skill_Add))
            {
                passiveSkillDataPerRound_Game.UpdateCompanionFlag();
                item.RemoveComponent(CId.Companion_Skill_Add);
            }
        }
    }
}
