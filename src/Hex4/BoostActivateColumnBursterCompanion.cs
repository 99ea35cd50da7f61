/*
 * Clears three full columns centred on the activated cell: its own column and the ones on either
 * side. Each column receives collateral hits from row 0 to the last row and gets a burster effect
 * entity spawned at the activated row. The command then schedules delayed animations for every
 * affected index, damages the boss by the number of affected cells and runs the shared companion
 * bookkeeping. Nothing happens when the cell holds a swap blocker or no coloured item free of
 * climbers.
 */
using System.Collections.Generic;
using Entitas;
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class BoostActivateColumnBursterCompanion : BoostActivateCompanion
    {
        [Inject]
        public HitCollateralSignal hitCollateral { get; set; }

        [Inject]
        public IAnimationHelper animationHelper { get; set; }
        [Inject]
        public ISettings settings { get; set; }
        [Inject]
        public IItemFactory itemFactor { get; set; }

        [Inject]
        public IEntityCache repo { get; set; }

        [Inject]
        public HitBossSignal hitBoss { get; set; }

        public override void Execute()
        {
            if (CanPutBurster(activatedIndex))
            {
                int gridX = board.GetGridX(activatedIndex);
                int gridY = board.GetGridY(activatedIndex);

                List<int> affectedIndices = new List<int>();
                DissolveRow(gridX, gridY, affectedIndices);
                DissolveRow(gridX-1, gridY, affectedIndices);
                DissolveRow(gridX+1, gridY, affectedIndices);

                // affectedIndices holds every cell of each column on the board, so boss damage
                // equals its count: 3 columns of 9 rows give 27, or 18 beside a board edge.
                animationHelper.AddDelayedAnimation(activatedIndex, affectedIndices, settings.bulletAnimationDelay ,0);

                hitBoss.Dispatch(affectedIndices, affectedIndices.Count, true);
                ActivatedCompanion();
                EnterHandleItemsPhase();
            }
        }

        /// <summary>
        /// Columns outside the board are skipped, which is how the side columns are dropped at the
        /// left and right edges.
        /// </summary>
        private void DissolveRow(int x, int y, List<int> affectedIndices)
        {
            if (x < 0 || x >= board.width)
            {
                return;
            }

            for (int i = 0; i < board.height; i++)
            {
                int dissolveIndex = board.GetIndex(x, i);
                affectedIndices.Add(dissolveIndex);

                hitCollateral.Dispatch(dissolveIndex, false);
            }

            // The effect entity starts at the activated row of this column and carries an
            // Activated event aimed north, with terminateAfterRunning set.
            int index = board.GetIndex(x, y);
            Entity effect = repo.CreateEntity();
            itemFactor.InitColumnBursterEffect(effect, index);
            ItemEvents eventStack = effect.EnsureComponent<ItemEvents>(CId.ItemEvents);
            ItemEvents.Event itemEvent = new ItemEvents.Event()
            {
                id = ItemEventId.Activated,
                delay = 0.0f,
            };
            itemEvent.options["directions"] = new int[] { BoardNeighbors.NORTH };
            itemEvent.options["terminateAfterRunning"] = true;
            eventStack.events.Add(itemEvent);
        }

        /// <summary>
        /// A single swap-blocking entity anywhere in the cell prevents placement; otherwise at
        /// least one coloured entity is required.
        /// </summary>
        private bool CanPutBurster(int index)
        {
            var items = board.GetItemsAt(index);
            bool swapBlocker = false;
            bool canDissolve = false;

            foreach (var item in items)
            {
                swapBlocker |= item.HasComponent(CId.SwapBlocking);
                // item.HasComponent(CId.Climbing) means that something is climbing on it
                canDissolve |= item.HasComponent(CId.ItemColor) && !item.HasComponent(CId.Climbing);
            }

            return swapBlocker ? false : canDissolve;
        }
    }
}
