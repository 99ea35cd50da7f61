/*
 * Pulls every swappable item that shares the activated cell's color toward that cell. MoveItems
 * first collects those items. It then grows a list of target cells outward from the activated cell
 * through swappable cells that carry the Magnetic component, and when the nearby area runs short
 * it adds further such cells ordered by distance. Cells that are both a source and a target keep
 * their item. The remaining sources and targets are paired in list order: each target item is
 * removed and scored, the source item is animated into its place, and an empty item fills the
 * vacated source. Execute then records the move at the activated cell and enters the RenderMagneto
 * phase.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Hex4
{
    public class ActivateMagnetoCompanion : ActivateCompanion
    {
        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IEntityCache repo { get; set; }

        [Inject]
        public ICurrentMove currentMove { get; set; }

        [Inject]
        public MoveItemToSignal moveItemTo { get; set; }

        [Inject]
        public IItemFactory itemFactory { get; set; }

        [Inject]
        public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }

        [Inject]
        public IItemHelper itemHelper { get; set; }

        [Inject]
        public IPassiveSkillDataPerRound_Game passiveSkillDataPerRound_Game { get; set; }

        /// <summary>
        /// Nothing happens unless the activated cell is swappable and its item has an ItemColor; a
        /// colorless item gives ColorId.None and ends the command.
        /// </summary>
        public override void Execute()
        {
            // Available to be activated at all
            if (itemHelper.IsSwappable(activatedIndex))
            {
                skillType = CompanionTypeId.Magneto;
                ColorId colorId = GetColorId(activatedIndex);
                if (colorId != ColorId.None)
                {
                    MoveItems(colorId);
                    // Origin and target are both set to the activated cell, since this move has no
                    // second cell.
                    currentMove.origin = currentMove.target = activatedIndex;
                    ActivatedCompanion();
                    passiveSkillDataPerRound_Game.UpdateCompanionFlagSp();
                    phases.Enter(PhaseType.RenderMagneto);
                }
            }
        }

        private void MoveItems(ColorId colorId)
        {
            // The activated cell is swappable and has this color, so the list holds at least one
            // index; the list is ordered by ascending board index.
            IList<int> magneticIndices = CollectMagneticIndices(colorId);
            int numMagnetics = magneticIndices.Count;
            IList<int> usableIndices = new List<int>();

            // FIRST DO ALL NEIGHBORS
            FindUsableIndices(numMagnetics, activatedIndex, usableIndices);

            // IF THERE ARE MORE MAGNETICS, DO OVERFLOW
            if (usableIndices.Count < numMagnetics)
            {
                // Overflow cells are the closest swappable Magnetic cells not yet chosen; each
                // becomes a fresh start for another breadth-first pass until enough targets are
                // found or the queue runs out.
                Queue<int> overflowNeighbors = GetOverflowNeighbors(numMagnetics, activatedIndex, usableIndices);
                while (usableIndices.Count < numMagnetics && overflowNeighbors.Count > 0)
                {
                    FindUsableIndices(numMagnetics, overflowNeighbors.Dequeue(), usableIndices);
                }
            }

            // Every pass stops at numMagnetics targets, so usableIndices never outgrows
            // magneticIndices, and the removal below drops the same number from both lists, which
            // keeps the pairing loop in range. Example: four red items with the activated red at
            // A, Magnetic neighbors B and C, and overflow cell X give targets [A, B, C, X]; A
            // leaves both lists and the three other red items go to B, C and X in that order.
            RemoveUsableMagnetics(usableIndices, magneticIndices);
            for (int i = 0; i < usableIndices.Count; i++)
            {
                // Pairing is by position in each list: sources in board order, targets in search
                // order.
                MoveMagneticItem(magneticIndices[i], usableIndices[i]);
            }
        }

        private void RemoveUsableMagnetics(IList<int> usableIndices, IList<int> magneticIndices)
        {
            // Walks backwards so that Remove does not shift entries still to be visited; a target
            // that already holds an item of the color stays where it is and drops out of both
            // lists.
            for (int i = usableIndices.Count - 1; i >= 0; i--)
            {
                int key = usableIndices[i];
                if (magneticIndices.Contains(key))
                {
                    magneticIndices.Remove(key);
                    usableIndices.Remove(key);
                }
            }
        }

        /// <summary>
        /// Breadth-first search from startIndex that appends swappable Magnetic cells to
        /// usableIndices until the list holds maxCount entries; the shared list also serves as the
        /// visited set across calls.
        /// </summary>
        private void FindUsableIndices(int maxCount, int startIndex, IList<int> usableIndices)
        {
            // A start cell already in the list adds nothing; otherwise it is added even if it is
            // not magnetic.
            if (usableIndices.Contains(startIndex))
            {
                return;
            }
            usableIndices.Add(startIndex);
            Queue<int> neighborQueue = new Queue<int>();  // For storing magnetic swappables we encounter next
            neighborQueue.Enqueue(startIndex);
            while (neighborQueue.Count > 0 && usableIndices.Count < maxCount)
            {
                int currentIndex = neighborQueue.Dequeue();
                IList<int> neighborIndices = board.GetNeighborIndices(currentIndex);
                foreach (int neighborIndex in neighborIndices)
                {
                    if (itemHelper.IsSwappable(neighborIndex) && IsMagnetic(neighborIndex) && !usableIndices.Contains(neighborIndex))
                    {
                        usableIndices.Add(neighborIndex);
                        // Stopping the moment the limit is hit keeps the target count at most
                        // maxCount, even in the middle of a neighbor loop.
                        if (usableIndices.Count == maxCount)
                        {
                            break;
                        }
                        neighborQueue.Enqueue(neighborIndex);
                    }
                }
            }
        }

        /// Get overflow neighbor indices contain all swappable magnetic indices
        private Queue<int> GetOverflowNeighbors(int amount, int startIndex, IList<int> usableIndices)
        {
            // Scans rings around startIndex from nearest outward and queues up to amount swappable
            // Magnetic cells not yet chosen; it returns fewer if the board has fewer.
            Queue<int> overflow = new Queue<int>();

            // Get all swappable indices by distance and from closest to furthest
            IList<IList<int>> neighborIndices = board.GetNeighborIndicesInRadius(startIndex, int.MaxValue);
            for (int i = 0; i < neighborIndices.Count; i++)
            {
                IList<int> neightIndicesForCurrentDistance = neighborIndices[i];
                for (int j = 0; j < neightIndicesForCurrentDistance.Count; j++)
                {
                    int currentIndex = neightIndicesForCurrentDistance[j];
                    if (itemHelper.IsSwappable(currentIndex) && IsMagnetic(currentIndex) && !usableIndices.Contains(currentIndex))
                    {
                        overflow.Enqueue(currentIndex);
                        if (overflow.Count >= amount)
                        {
                            return overflow;
                        }
                    }
                }
            }
            return overflow;
        }

        private void MoveMagneticItem(int magneticIndex, int neighborIndex)
        {
            // The target item is removed first, without spawning a replacement, so the cell is
            // free for the incoming item.
            Entity usableEntity = board.GetItemAt(LayerId.Items, neighborIndex);
            removeAndScoreItem.Dispatch(usableEntity, new RemoveAndScoreItem.Options { removeView = true, spawnItem = false });
            Entity magneticEntity = board.GetItemAt(LayerId.Items, magneticIndex);
            moveItemTo.Dispatch(magneticEntity, neighborIndex, settings.magnetoCompanionAnimationDuration, false);
            // The source cell gets a new empty item so the Items layer has no gap where the moved
            // item stood.
            Entity emptyItemEntity = repo.CreateEntity();
            itemFactory.InitEmptyItem(emptyItemEntity, magneticIndex, LayerId.Items);
            board.SetItemAt(LayerId.Items, emptyItemEntity, magneticIndex);
        }

        private IList<int> CollectMagneticIndices(ColorId colorId)
        {
            IList<int> magneticIndices = new List<int>();
            for(int i = 0; i < board.count; i++)
            {
                // Sources are chosen by color alone on swappable cells; the Magnetic component
                // plays no part in which items move.
                if (itemHelper.IsSwappable(i) && GetColorId(i) == colorId)
                {
                    magneticIndices.Add(i);
                }
            }
            return magneticIndices;
        }

        private bool IsMagnetic(int index)
        {
            Entity entity = board.GetItemAt(LayerId.Items, index);
            return entity.HasComponent(CId.Magnetic);
        }

        private ColorId GetColorId(int index)
        {
            Entity entity = board.GetItemAt(LayerId.Items, index);
            ItemColor itemColor = entity.GetComponent<ItemColor>(CId.ItemColor);
            // An item with no ItemColor component yields ColorId.None, which Execute treats as not
            // activatable.
            return itemColor == null ? ColorId.None : itemColor.id;
        }
    }
}
