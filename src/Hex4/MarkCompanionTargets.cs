/*
 * Works like BoostMarkCompanionTargets, but for the level's companion. It lists cells whose item,
 * cover or field entity is visible and UntargetableByCompanion, adjusts the list by
 * level.companionType, then overlays each remaining cell with an input-blocking tutorial entity.
 * Cells are listed only when the companion's skill has a selection value above zero. The rocket
 * skill clears the list, so no overlay is drawn for it, and companion types not named in the
 * switch keep the list unchanged.
 */
using Entitas;
using strange.extensions.command.impl;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class MarkCompanionTargets : Command
    {
        private List<LayerId> _layers = new List<LayerId>() { LayerId.Items, LayerId.Covers, LayerId.Fields };

        [Inject]
        public ILevel level { get; set; }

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

        [Inject]
        public ISkillDic skillDic { get; set; }

        public override void Execute()
        {
            List<int> untouchableIndicies = GetUntargetableIndicies();

            switch (level.companionType)
            {
                case CompanionTypeId.ColorChanger:
                    AddItemOfColor(companion.currentColor, untouchableIndicies);
                    break;
                case CompanionTypeId.ColorCollect:
                case CompanionTypeId.ColorLimiter:
                    //Remove available item
                    RemoveCoverdGems(untouchableIndicies);
                    break;
                case CompanionTypeId.S_ActivateForceBomb:
                    //Remove available item
                    RemoveHitpointsGems(untouchableIndicies);
                    break;
                case CompanionTypeId.S_ActivateForceRowBullet:
                    //Remove available item
                    RemoveHitpointsGems(untouchableIndicies);
                    break;
                case CompanionTypeId.S_ActivateRocket:
                    untouchableIndicies.Clear();
                    break;
            }

            FadeOutUntouchableItems(untouchableIndicies);
        }

        private List<int> GetUntargetableIndicies()
        {
            // The skill record is looked up once, before the scan, from the companion's skill id.
            var skillID = companion.skillID;
            var skillDetail = skillDic.getSkillByID(skillID);

            List<int> untouchableIndicies = new List<int>();
            for (int i = 0; i < board.count; i++)
            {
                foreach (LayerId layerId in _layers)
                {
                    Entity entity = board.GetItemAt(layerId, i);
                    if(entity.HasComponent(CId.UntargetableByCompanion) && !entity.HasComponent(CId.Invisible))
                    {
                        // With selection at zero or below the scan still runs but records nothing,
                        // so the list stays empty and no cell is blocked.
                        if (skillDetail.selection > 0)
                            untouchableIndicies.Add(i);
                        // The break sits outside the selection check, so a cell's layers are
                        // examined only up to the first match either way.
                        break;
                    }
                }
            }
            return untouchableIndicies;
        }

        /// Add all items of color where item is not in list
        private void AddItemOfColor(ColorId color, List<int> untouchableIndicies)
        {
            // Adds each cell whose item has the companion's current color, skipping cells already
            // listed so that none appears twice.
            for (int i = 0; i < board.count; i++)
            {
                Entity entity = board.GetItemAt(LayerId.Items, i);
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
            // Runs backwards so that removing an entry does not skip the next one; a cell stays
            // listed unless only its cover is untargetable and the item is visible.
            for (int i = untouchableIndicies.Count - 1; i >= 0; i--)
            {
                int index = untouchableIndicies[i];
                Entity itemEntity = board.GetItemAt(LayerId.Items, index);
                Entity coverEntity = board.GetItemAt(LayerId.Covers, index);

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
            // Re-allows every listed cell whose item has Hitpoints; this serves both the forced
            // bomb and the forced row bullet skills.
            for (int i = untouchableIndicies.Count - 1; i >= 0; i--)
            {
                int index = untouchableIndicies[i];
                Entity itemEntity = board.GetItemAt(LayerId.Items, index);
                Entity coverEntity = board.GetItemAt(LayerId.Covers, index);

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
                // The overlay's cell comes from the item's BoardPosition component.
                int index = entity.GetComponent<BoardPosition>(CId.BoardPosition).index;
                Entity tutorialEntity = board.GetItemAt(LayerId.Tutorial, index);
                if (tutorialEntity.HasComponent(CId.None))
                {
                    tutorialEntity = repo.CreateEntity();
                    board.SetItemAt(LayerId.Tutorial, tutorialEntity, index);
                }
                itemFactory.InitTutorial(tutorialEntity, "O", index);
                // InputBlocking on the tutorial overlay keeps the cell from being used until
                // ResetCompanionTargets removes it.
                tutorialEntity.EnsureComponent(CId.InputBlocking);
            }
        }
    }
}
