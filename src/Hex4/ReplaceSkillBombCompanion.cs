/*
 * Replaces the item at the chosen cell. The removed entity is re-initialized as a new item
 * starting at the companion's move start index, flagged Companion_Skill_Add and animated into the
 * cell. The skill type is set after the item is placed.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class ReplaceSkillBombCompanion : SkillPlaceSpecialCompanion
    {
        protected override void AddSpecial(int index)
        {
            var entity = board.GetItemAt(LayerId.Items, index);
            InitSpecial(entity, index);
            skillType = CompanionTypeId.S_ReplaceBomb;
        }

        protected override void InitSpecial(Entity item, int index)
        {
            var replacedEntity = RemoveItem(index);

            initItem.Dispatch(replacedEntity, "<", GetMoveStartIndex(), new InitItemOptionsVO { initFromLevelData = false });
            replacedEntity.AddComponent(CId.Companion_Skill_Add);

            AddMoveAnimation(replacedEntity, index, GetMoveDelay(0));
        }
    }
}
