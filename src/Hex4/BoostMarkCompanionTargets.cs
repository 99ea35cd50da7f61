/*
 * Marks which cells a boost may not target and covers each one with an input-blocking tutorial
 * entity. It first lists every cell where the item, cover or field entity carries
 * UntargetableByCompanion and is visible. It then adjusts that list for the boost type. Color
 * changers also exclude items of the companion's current color, color collectors and limiters
 * re-allow visible items hidden only by such a cover, and clearing boosts re-allow items with
 * hitpoints. ResetCompanionTargets later removes the input blocking.
 */
using Entitas;
using strange.extensions.command.impl;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class BoostMarkCompanionTargets : Command
    {
        /// <summary>
        /// Layers checked for UntargetableByCompanion; a cell is listed if any one of them matches.
        /// </summary>
        private List<LayerId> _layers = new List<LayerId>() { LayerId.Items, LayerId.Covers, LayerId.Fields };

        [Inject]
        public BoostType boostType { get; set; }

        [Inject]
        public ICompanion companion { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public IItemHelper itemHelper { get; set; }

        [Inject]
        public IItemFactory itemFactory { get; set; }

        [Inject]
        public IEntityCache repo { get; set; }

        public override void Execute()
        {
            List<int> untouchableIndicies = GetUntargetableIndicies();

            switch(boostType)
            {
                case BoostType.ColorChanger:
                    AddItemOfColor(companion.currentColor, untouchableIndicies);
                    break;
                case BoostType.ColorCollect:
                case BoostType.ColorLimiter:
                    //Remove available item
                    RemoveCoverdGems(untouchableIndicies);
                    break;
                case BoostType.S_ActivateForceBomb:
                case BoostType.S_ActivateForceRowBullet:
                case BoostType.TileClear:
                    //Remove available item
                    RemoveHitpointsGems(untouchableIndicies);
                    break;
                default:
                    // Unused default so I don't forget any possible BoostType
                    break;
            }

            FadeOutUntouchableItems(untouchableIndicies);
        }

        private List<int> GetUntargetableIndicies()
        {
            List<int> untouchableIndicies = new List<int>();
            for (int i = 0; i < board.count; i++)
            {
                foreach (LayerId layerId in _layers)
                {
                    Entity entity = board.GetItemAt(layerId, i);
                    if(entity.HasComponent(CId.UntargetableByCompanion) && !entity.HasComponent(CId.Invisible))
                    {
                        untouchableIndicies.Add(i);
                        // Breaking after the first match keeps each cell in the list once, so a
                        // single Remove, which deletes only the first equal value, fully clears a
                        // cell later.
                        break;
                    }
                }
            }
            return untouchableIndicies;
        }

        /// Add all items of color where item is not in list
        private void AddItemOfColor(ColorId color, List<int> untouchableIndicies)
        {
            for (int i = 0; i < board.count; i++)
            {
                Entity entity = board.GetItemAt(LayerId.Items, i);
                // Already-listed cells are skipped, so a cell is never added twice.
                if (untouchableIndicies.Contains(i))
                {
                    continue;
                }

                if (entity.HasComponent(CId.ItemColor))
                {
                    ColorId colorId = entity.GetComponent<ItemColor>(CId.ItemColor).id;
                    if (colorId == companion.currentColor)
                    {
                        untouchableIndicies.Add(i);
                    }
                }
            }
        }

        private void RemoveCoverdGems(List<int> untouchableIndicies)
        {
            // Iterating from the end lets entries be removed without skipping ones not yet
            // visited.
            for (int i = untouchableIndicies.Count - 1; i >= 0; i--)
            {
                int index = untouchableIndicies[i];
                Entity itemEntity = board.GetItemAt(LayerId.Items, index);
                Entity coverEntity = board.GetItemAt(LayerId.Covers, index);

                // A cell is re-allowed when only its cover is untargetable and the item itself is
                // visible and unmarked.
                if(!itemEntity.HasComponent(CId.UntargetableByCompanion)
                    && coverEntity.HasComponent(CId.UntargetableByCompanion)
                    && !itemEntity.HasComponent(CId.Invisible))
                {
                    untouchableIndicies.Remove(index);
                }
            }
        }

        private void RemoveHitpointsGems(List<int> untouchableIndicies)
        {
            for (int i = untouchableIndicies.Count - 1; i >= 0; i--)
            {
                int index = untouchableIndicies[i];
                Entity itemEntity = board.GetItemAt(LayerId.Items, index);
                Entity coverEntity = board.GetItemAt(LayerId.Covers, index);

                // Any item with a Hitpoints component is re-allowed, whatever made the cell
                // untargetable.
                if (itemEntity.HasComponent(CId.Hitpoints))
                {
                    untouchableIndicies.Remove(index);
                }
            }
        }

        private void FadeOutUntouchableItems(List<int> untouchableIndicies)
        {
            for (int i = 0; i < untouchableIndicies.Count; i++)
            { 
                Entity entity = board.GetItemAt(LayerId.Items, untouchableIndicies[i]);
                // The overlay's cell comes from the position stored in the item's BoardPosition
                // component.
                int index = entity.GetComponent<BoardPosition>(CId.BoardPosition).index;
                Entity tutorialEntity = board.GetItemAt(LayerId.Tutorial, index);
                // A cell without a tutorial entity gets a new one, placed on the Tutorial layer
                // before it is initialized.
                if (tutorialEntity == null)
                {
                    tutorialEntity = repo.CreateEntity();
                    board.SetItemAt(LayerId.Tutorial, tutorialEntity, index);
                }
                itemFactory.InitTutorial(tutorialEntity, "O", index);
                // InputBlocking on the overlay is what stops the cell being picked;
                // ResetCompanionTargets removes it again.
                tutorialEntity.EnsureComponent(CId.InputBlocking);
            }
        }
    }
}
