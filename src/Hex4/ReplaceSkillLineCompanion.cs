/*
 * Removes the item at the activated cell without scoring, re-initialises the emptied entity
 * through initItem, and animates it moving from a fixed start cell to that cell.
 */
namespace Alsanor.Hex4
{
	public class ReplaceSkillLineCompanion : SkillPlaceSpecialCompanion
	{
		protected override void AddSpecial(int index)
		{
			Entitas.Entity targetItem = board.GetItemAt(LayerId.Items, index);
			InitSpecial(targetItem, index);
		}

		protected override void InitSpecial(Entitas.Entity item, int index)
		{
			skillType = CompanionTypeId.S_ReplaceLine;
			var target = RemoveItem(index);
			initItem.Dispatch(target, "s", GetMoveStartIndex(), new InitItemOptionsVO { initFromLevelData = false }) ;
			item.AddComponent(CId.Companion_Skill_Add);
			AddMoveAnimation(target, index, GetMoveDelay(0));
		}
	}
}
