/*
 * Replaces the chosen cell's item with an "S" entity from RemoveItem that carries
 * Companion_Skill_Add and is animated from the move start index.
 */
using Alsanor.Utils;
using Entitas;

namespace Alsanor.Hex4
{
    public class ReplaceStarDroidCompanion : SkillPlaceSpecialCompanion
    {
		protected override void AddSpecial(int index)
		{
			Entity item = board.GetItemAt(LayerId.Items, index);
			InitSpecial(item, index);
			// This runs after InitSpecial, so S_ReplaceStarDroid overrides the StarDroid value set
			// there.
			this.skillType = CompanionTypeId.S_ReplaceStarDroid;
		}

		protected override void InitSpecial(Entity item_, int index)
		{
			this.skillType = CompanionTypeId.StarDroid;
			Entity movingEntity = RemoveItem(index);
			initItem.Dispatch(movingEntity, "S", this.GetMoveStartIndex(), new InitItemOptionsVO(){
				initFromLevelData = false
			});

			movingEntity.AddComponent(CId.Companion_Skill_Add);

			AddMoveAnimation(movingEntity, index, this.GetMoveDelay(0));
        }

    }
}
