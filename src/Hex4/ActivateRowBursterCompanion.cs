/*
 * Clears whole board rows around the activated cell. It first checks that the cell holds a
 * colored, non-climbing item and nothing that blocks swaps. It then collects the indices of a band
 * of rows centered on the cell's row and dispatches a collateral hit for each one. Finally it tags
 * the cell's item with a RowBurst event, schedules the delayed animation over those cells, reports
 * them to the boss hit signal and enters the item-handling phase.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Entitas;

namespace Alsanor.Hex4
{
    public class ActivateRowBursterCompanion : ActivateCompanion
    {
        [Inject]
        public HitCollateralSignal hitCollateral { get; set; }

        [Inject]
        public IAnimationHelper animationHelper { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public HitBossSignal hitBoss { get; set; }


        public override void Execute()
        {
            // The check covers every entity at the cell, not only the item layer.
            if (!CanPutBurster(activatedIndex))
            {
                return;
            }

            skillType = CompanionTypeId.RowBurster;
            Entity entity = board.GetItemAt(LayerId.Items, activatedIndex);
            int centerColInRow = board.GetGridX(activatedIndex);
            int centerRowInCol = board.GetGridY(activatedIndex); 

            List<int> affectedIndices = new List<int>();
            DissolveRows(centerColInRow, centerRowInCol, affectedIndices);
            ItemEvents itemEvents = entity.EnsureComponent<ItemEvents>(CId.ItemEvents);
            itemEvents.events.Add(new ItemEvents.Event { id = ItemEventId.RowBurst });


            // The affected list holds every hit cell in row order, center row first; the same list
            // goes to the animation and to the boss hit together with its count.
            animationHelper.AddDelayedAnimation(activatedIndex, affectedIndices, settings.bulletAnimationDelay, 0.35f);
            hitBoss.Dispatch(affectedIndices, affectedIndices.Count, true);
            ActivatedCompanion();
            EnterHandleItemsPhase();
        }

        private void DissolveRows(int x, int y, List<int> affectedIndices, bool onlyEverySecond = false)
        {
            // settings.rowBursterNum is the band height in rows: rows near the center are hit in
            // full, and the outermost rows only on alternate columns. Example: 5 gives half 2, so
            // rows y and y±1 in full and y±2 partially; 4 gives y and y±1 in full plus one partial
            // row, y+2 for an even column x or y-2 for an odd one; 3 gives y in full and y±1
            // partially.
            int halfDissolveWidthCenter = settings.rowBursterNum / 2;
            
            DissolveRow(x, y, affectedIndices);
            if (settings.rowBursterNum % 2 == 0)
            {
                for (int i = 1; i < halfDissolveWidthCenter; i++)
                {
                    DissolveRow(x, y + i, affectedIndices);
                    DissolveRow(x, y - i, affectedIndices);
                }

                DissolveRow(x, x % 2 != 1 ? y + halfDissolveWidthCenter : y - halfDissolveWidthCenter, affectedIndices, true);
            }
            else
            {
                for (int i = 1; i < halfDissolveWidthCenter; i++)
                {
                    DissolveRow(x, y + i, affectedIndices);
                    DissolveRow(x, y - i, affectedIndices);
                }

                DissolveRow(x, y + halfDissolveWidthCenter, affectedIndices, true);
                DissolveRow(x, y - halfDissolveWidthCenter, affectedIndices, true);
            }
        }

        private void DissolveRow(int x, int y, List<int> affectedIndices, bool onlyEverySecond = false)
        {
            // Rows above or below the board are skipped, so a band near an edge simply covers
            // fewer cells.
            if (x < 0 || x >= board.width || y < 0 || y >= board.height) {
                return;
            }

            for (int gridX = 0; gridX < board.width; gridX++)
            {
                // In a partial row only columns an odd distance from x are hit; with x = 3 on a
                // board 7 wide that is columns 0, 2, 4 and 6.
                if (!onlyEverySecond || Math.Abs(x - gridX) % 2 == 1)
                {
                    int index = board.GetIndex(gridX, y);
                    affectedIndices.Add(index);
                    hitCollateral.Dispatch(index, false);
                }
            }
        }

        private bool CanPutBurster(int index)
        {
            // A single SwapBlocking entity vetoes the burst, and at least one entity must carry
            // ItemColor without Climbing.
            IList<Entity> entities = board.GetItemsAt(index);
            bool swapBlocked = false;
            bool itemExists = false;

            foreach (Entity entity in entities)
            {
                swapBlocked |= entity.HasComponent(CId.SwapBlocking);
                itemExists |= entity.HasComponent(CId.ItemColor) && !entity.HasComponent(CId.Climbing);
            }

            return !swapBlocked && itemExists;
        }
    }
}
