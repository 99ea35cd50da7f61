/*
 * InitSpecial takes the entity returned by RemoveItem for the cell and sets it up as "Z" at the
 * move start index. It animates that entity to the cell, while the cell's earlier entity gets
 * Companion_Skill_Add.
 */
using Alsanor.Utils;
using Entitas;

namespace Alsanor.Hex4
{
    public class ReplaceSkillTriLineCompanion : SkillPlaceSpecialCompanion
    {
		protected override void AddSpecial(int index)
		{
			Entity item = board.GetItemAt(LayerId.Items, index);
			InitSpecial(item, index);
		}

		protected override void InitSpecial(Entity item, int index)
		{
			this.skillType = CompanionTypeId.S_ReplaceTriLine;
			Entity movingEntity = RemoveItem(index);
			initItem.Dispatch(movingEntity, "Z", this.GetMoveStartIndex(), new InitItemOptionsVO(){
				initFromLevelData = false
			});

			item.AddComponent(CId.Companion_Skill_Add);

			AddMoveAnimation(movingEntity, index, this.GetMoveDelay(0));
		}

    }
}
