/*
 * Moves a living, unstunned boss to a random spot where all its parts fit, then always dispatches
 * refilling. The boss counts as dead once the objective count for boss items reaches its
 * hitpoints. FindNextPosition scans every cell other than the current anchor and keeps those where
 * HasEnoughFreeSpaceForBoss holds for each part offset; IsFree judges a single cell by its
 * background and any blockers. For each part, the gem at the destination is recycled and
 * dissolved, the part is moved and written into that slot, and a new empty item fills the slot it
 * left.
 */
using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;
using UnityEngine;

namespace Alsanor.Hex4 {
    public class MoveBoss : Command {
        public MoveBoss() {}

        [Inject]
        public IBoard board { get; set; }
        [Inject]
        public ILevel level { get; set; }
        [Inject]
        public IItemFactory factory { get; set; }
        [Inject]
        public IEntityCache entityCache { get; set; }
        [Inject]
        public MoveItemToSignal moveItemTo { get; set; }
        [Inject]
        public HandleRefillingSignal handleRefilling { get; set; }
        [Inject]
        public IBoss boss { get; set; }
        [Inject]
        public EnterHandleItemsSignal enterHandleItems { get; set; }
        [Inject]
        public ResetItemSignal resetItem { get; set; }
        [Inject]
        public HitAllLayersSignal hitAllLayers { get; set; }
        [Inject]
        public DissolveItemSignal dissolveItem { get; set; }
        [Inject]
        public IObjectives objectives { get; set; }

        public override void Execute() {
            // Boss kills counted by objectives are compared to the boss's hitpoints to decide
            // whether the boss is still alive.
            int bossKillCount = objectives.GetTypeCount(ItemTypeId.Boss);
            // if boss is dead or stunned, skip the movement
            if (bossKillCount < boss.currentBossData.hitpoints && !boss.isStunned) {
                BossData currentBoss = boss.currentBossData;
                // The boss's anchor cell; all part offsets are measured from it.
                int currentPosition = boss.currentBoss.GetComponent<BoardPosition>(CId.BoardPosition).index;
                int newPosition = FindNextPosition(currentBoss, currentPosition);

                if (newPosition != -1) {
                    // Movement
                    for (int i = 0; i < currentBoss.partOffsets.Length; i++) {
                        int offset = currentBoss.partOffsets[i];
                        // BoardNeighbors.NONE marks the anchor part itself; every other offset
                        // resolves to a neighbour of the old and of the new anchor.
                        int source = (offset == BoardNeighbors.NONE) ? currentPosition : board.GetNeighborIndex(currentPosition, offset);
                        int target = (offset == BoardNeighbors.NONE) ? newPosition : board.GetNeighborIndex(newPosition, offset);

                        // destroy all gems that are in the boss' new location
                        Entity targetGem = board.GetItemAt(LayerId.Items, target);
                        targetGem.AddComponent(CId.Recycle);
                        dissolveItem.Dispatch(targetGem);

                        // move boss part to new position
                        Entity item = board.GetItemAt(LayerId.Items, source);
                        moveItemTo.Dispatch(item, target, 0.5f, false);
                        // The board slot is written at once, alongside the 0.5 second move that
                        // was dispatched.
                        board.SetItemAt(LayerId.Items, item, target);

                        // create emtpy item at boss part's old location
                        Entity empty = entityCache.CreateEntity();
                        factory.InitEmptyItem(empty, source, LayerId.Items);
                        board.SetItemAt(LayerId.Items, empty, source);
                    }
                }
            }
            handleRefilling.Dispatch();
        }

        /// <summary>
        /// Returns a uniformly random qualifying anchor, or -1 when none exists, in which case the
        /// boss stays where it is.
        /// </summary>
        int FindNextPosition(BossData boss, int currentPosition) {
            var possiblePositions = new List<int>();

            for (int i = 0; i < board.count; i++) {
                if (i != currentPosition && HasEnoughFreeSpaceForBoss(i)) {
                    possiblePositions.Add(i);
                }
            }

            if (possiblePositions.Count > 0) {
                return possiblePositions[Random.Range(0, possiblePositions.Count)];
            }

            return -1;
        }

        /// <summary>
        /// Every part offset must resolve to a free cell, and the first cell that is not free ends
        /// the check.
        /// </summary>
        bool HasEnoughFreeSpaceForBoss(int index) {
            BossData boss = this.boss.currentBossData;
            bool isFree = true;

            for (int i = 0; i < boss.partOffsets.Length; i++) {
                int offset = boss.partOffsets[i];
                int position = (offset == BoardNeighbors.NONE) ? index : board.GetNeighborIndex(index, offset);
                if (!IsFree(position)) {
                    isFree = false;
                    break;
                }
            }

            return isFree;
        }

        bool IsFree(int index) {
            // Positions outside 0 to board.count - 1, such as neighbours past an edge, count as
            // not free.
            if (index < 0 || index >= board.count) {
                return false;
            }

            bool isFree = true;
            IList<Entity> items = board.GetItemsAt(index);
            // background
            Entity entity = items[1];

            // The cell is usable only if the item at position 1 of its list is swappable or empty,
            // and no item in the cell is blocking or swap-blocking.
            if (entity.HasComponent(CId.Swappable) || entity.HasComponent(CId.Empty)) {
                for (int i = 0; i < items.Count; i++) {
                    Entity item = items[i];

                    if (item.HasComponent(CId.Blocking) || item.HasComponent(CId.SwapBlocking)) {
                        isFree = false;
                        break;
                    }
                }
            } else {
                isFree = false;
            }

            return isFree;
        }
    }
}
