/*
 * Fires a single-line bullet shot from the activated item in the direction derived from where the
 * activation came from, then records an Activated event carrying that direction and plays the
 * bullet sound. An optional ItemEventsBaseDelay on the item shifts the animation, the event and
 * the sound by the same amount, so all three stay in step; without it they start at zero delay.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using strange.extensions.injector.api;

namespace Alsanor.Hex4
{
    public class BulletShootingSystem : ShootingSystem
    {
        [Inject]
        public IPassiveSkillDataPerRound_Game passiveSkillDataPerRound_Game { get; set; }

        protected override int[] GetTypeIds()
        {
            return new[] { CId.BoardPosition, CId.BulletShooting, CId.Activated };
        }

        protected override void Process(Entity item)
        {
            item.RemoveComponent(CId.BulletShooting);
            var index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
            var directionIn = item.GetComponent<Activated>(CId.Activated).fromIndex;
            var direction = GetDirection(index, directionIn);
            var indices = new List<int>();

            CollectIndices(index, direction, indices);

            var delay = 0f;

            if (item.HasComponent(CId.ItemEventsBaseDelay))
            {
                delay = item.GetComponent<Delay>(CId.ItemEventsBaseDelay).delay;
            }

            animationHelper.AddDelayedAnimation(index, indices, settings.bulletAnimationDelay, delay);
            Shoot(index, indices, true);

            var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);

            var itemEvent = new ItemEvents.Event
            {
                id = ItemEventId.Activated
            };
            itemEvent.options["directions"] = new[] { direction };
            itemEvent.delay = delay;

            itemEvents.events.Add(itemEvent);
            var playSound = item.AddComponent<PlaySound>(CId.PlaySound);
            playSound.audioId = AudioId.Bullet;
            playSound.delay = delay;

            // A companion-spawned bullet reports to the per-round skill data, then the marker is
            // dropped so it is counted once.
            if (item.HasComponent(CId.Companion_Skill_Add))
            {
                passiveSkillDataPerRound_Game.UpdateCompanionFlag();
                item.RemoveComponent(CId.Companion_Skill_Add);
            }
        }
    }
}
