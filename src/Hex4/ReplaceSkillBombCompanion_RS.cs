/*
 * Turns randomly picked items into delayed bombs instead of using the chosen cell. For each entry
 * returned by FindRandomItemWithComponent, the item is removed and re-initialized from the move
 * start index. It is given a DelayMovesShooting countdown of 3, stripped of the components that
 * let it be swapped, activated or dissolved, drawn with its own sprite and animated into its cell.
 * PostSwapBombCompanion counts the delay down and restores those components.
 */
using Entitas;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class ReplaceSkillBombCompanion_RS : SkillPlaceSpecialCompanion
    {
        protected override void AddSpecial(int index)
        {
            // Placement does not depend on the chosen cell; InitSpecial picks its own cells.
            InitSpecial(null, 0);
            skillType = CompanionTypeId.S_ReplaceBomb_R3_S3;
        }

        protected override void InitSpecial(Entity _item, int index)
        {
            Dictionary < int, Entity> randEntities = board.FindRandomItemWithComponent(LayerId.Items, 3);
            int itemCount = 0;

            // The companion's remaining moves are set only when at least one item was picked.
            if(randEntities.Count > 0)
            {
                companion.remainingMoves = 3;
            }

            foreach (var entityIndex in randEntities.Keys)
            {
                var replacedEntity = RemoveItem(entityIndex);

                initItem.Dispatch(replacedEntity, "#", GetMoveStartIndex(), new InitItemOptionsVO { initFromLevelData = false });
                var component = replacedEntity.AddComponent<DelayMovesShooting>(CId.DelayMovesShooting);
                component.deltaMoves = 3;

                // While the countdown runs, the item can't be swapped, activated, eaten or
                // dissolved; the same list is added back when deltaMoves reaches zero.
                replacedEntity.RemoveComponent(CId.Swappable);
                replacedEntity.RemoveComponent(CId.AlwaysSwappable);
                replacedEntity.RemoveComponent(CId.Eatable);
                replacedEntity.RemoveComponent(CId.Activatable);
                replacedEntity.RemoveComponent(CId.AutoMerging);
                replacedEntity.RemoveComponent(CId.BulletShooting);
                replacedEntity.RemoveComponent(CId.Dissolvable);
                replacedEntity.RemoveComponent(CId.ActivateOnceOnHit);
                replacedEntity.RemoveComponent(CId.ToActivateOnceOnHit);
                replacedEntity.RemoveComponent(CId.DissolveAfterActivation);

                // The layer component is created if missing and pointed at the Items layer with a
                // fixed sprite and no tint.
                BoardItemLayer boardItemLayer = replacedEntity.EnsureComponent<BoardItemLayer>(CId.BoardItemLayer);
                boardItemLayer.id = LayerId.Items;
                boardItemLayer.spriteId = "red_droid";
                boardItemLayer.color = null;
                boardItemLayer.cullingLayer = 0;
                
                replacedEntity.EnsureComponent(CId.UpdateLayer);

                replacedEntity.AddComponent(CId.Companion_Skill_Add);

                AddMoveAnimation(replacedEntity, entityIndex, GetMoveDelay(itemCount));
            }
        }
    }
}
