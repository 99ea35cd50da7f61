/*
 * Sweeps the whole board for an activated colour-sweep item: each cell gets a collateral hit,
 * items-layer entities with a colour are counted, and the boss is hit once with that count over
 * all cells. The sweeping item then gets a Triggered event delayed by DELAY, an objective amount
 * of 1, charge and score markers, and is removed and scored while keeping its view, then
 * dissolved.
 */
using Entitas;
using strange.extensions.injector.api;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class ColorSweepingSystem : ColorHandlingSystem
    {
        const float DELAY = 0.8f;

        [Inject]
        public IColorSweeps colorSweeps { get; set; }

        [Inject]
        public IPassiveSkillDataPerRound_Game passiveSkillDataPerRound_Game { get; set; }

        [Inject]
        public DissolveItemSignal dissolveItem { get; set; }

        [Inject]
        public HitCollateralSignal hitCollateral { get; set; }

        [Inject]
        public HitBossSignal hitBoss { get; set; }

        [Inject]
        public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }

        protected override int[] GetTypeIds()
        {
            return new[] { CId.BoardPosition, CId.ColorSweeping, CId.Activated };
        }

        protected override void Process(Entity item)
        {
            item.RemoveComponent(CId.ColorSweeping);
            var collectedItemCount = 0;
            foreach (var boardIndex in board.allIndices)
            {
                // hit all indices
                hitCollateral.Dispatch(boardIndex, false);

                // The count is taken after the collateral hit on the same cell, so it reflects
                // what the items layer holds at that point.
                var itemAtCell = board.GetItemAt(LayerId.Items, boardIndex);
                if (itemAtCell.HasComponent(CId.ItemColor))
                {
                    collectedItemCount += 1;
                }
            }
            hitBoss.Dispatch(board.allIndices, collectedItemCount, true);

            var itemEventColorAfterBulbDissolve = AddItemEven(item, ItemEventId.Triggered, DELAY);

            item.EnsureComponent<RegisterObjective>(CId.RegisterObjective).amount = 1;
            item.EnsureComponent(CId.Charge);
            item.EnsureComponent<ToBeScored>(CId.ToBeScored);

            removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options
            {
                removeView = false,
                spawnItem = false
            });
            dissolveItem.Dispatch(item);
        }
        /// <summary>
        /// Appends an event with the given id and delay to the item's events, creating the events
        /// component if needed, and returns it.
        /// </summary>
        private ItemEvents.Event AddItemEven(Entity item, ItemEventId id, float delay = 0f)
        {
            var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var itemEvent = new ItemEvents.Event
            {
                id = id,
                delay = delay,
            };
            itemEvents.events.Add(itemEvent);
            return itemEvent;
        }
    }
}
