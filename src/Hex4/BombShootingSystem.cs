/*
 * Fires a bomb shot as three parallel lines. The centre line runs from the item in the direction
 * derived from where the activation came from, and each side line starts beside the first centre
 * cell that has a neighbour one direction step to that side. All gathered cells are animated with
 * delays and shot, then the item gets an Activated event marked triple and a bomb sound, plus a
 * per-round companion flag update when the item came from a companion skill.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using strange.extensions.injector.api;

namespace Alsanor.Hex4
{
    public class BombShootingSystem : ShootingSystem
    {
        [Inject]
        public IPassiveSkillDataPerRound_Game passiveSkillDataPerRound_Game { get; set; }

        protected override int[] GetTypeIds()
        {
            return new[] { CId.BoardPosition, CId.BombShooting, CId.Activated };
        }

        protected override void Process(Entity item)
        {
            item.RemoveComponent(CId.BombShooting);
            var index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
            var directionIn = item.GetComponent<Activated>(CId.Activated).fromIndex;
            var direction = GetDirection(index, directionIn);
            var totalIndices = new List<int>();

            CollectIndices(index, direction, totalIndices, false);

            // Offsets -1 and 1 turn the direction one step each way among the six hex directions.
            IList<int> neighbors = CollectNeighborLineIndices(direction, -1, totalIndices);
            IList<int> neighbors2 = CollectNeighborLineIndices(direction, 1, totalIndices);

            totalIndices.AddRange(neighbors);
            totalIndices.AddRange(neighbors2);

            animationHelper.AddDelayedAnimation(index, totalIndices, settings.bulletAnimationDelay);
            Shoot(index, totalIndices, true);

            var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var itemEvent = new ItemEvents.Event
            {
                id = ItemEventId.Activated,
            };
            itemEvent.options["directions"] = new[] { direction };
            itemEvent.options["triple"] = true;
            itemEvents.events.Add(itemEvent);

            var playSound = item.AddComponent<PlaySound>(CId.PlaySound);
            playSound.audioId = AudioId.Bulletbomb;

            if (item.HasComponent(CId.Companion_Skill_Add))
            {
                passiveSkillDataPerRound_Game.UpdateCompanionFlag();
                item.RemoveComponent(CId.Companion_Skill_Add);
            }
        }

        private IList<int> CollectNeighborLineIndices(int direction, int offset, IList<int> indices)
        {
            var neighborIndices = new List<int>();

            var index = -1;
            // Walks the centre line until some cell has a neighbour on the side direction; if none
            // does, index stays -1 and this side line comes back empty.
            for (var i = 0; index < 0 && i < indices.Count; i++)
            {
                // Adding 6 before the modulo keeps the result in 0..5; for direction 0 and offset
                // -1 this gives (0 - 1 + 6) % 6 = 5 rather than -1.
                var curDirection = (direction + offset + 6) % 6;
                index = board.GetNeighborIndex(indices[i], curDirection);
            }

            if (index >= 0)
            {
                CollectIndices(index, direction, neighborIndices, true);
            }

            return neighborIndices;
        }
    }
}
