/*
 * Removes the item at the activated cell without scoring, re-initialises the emptied entity as a
 * new special through initItem, and animates it moving from a fixed start cell to that cell.
 */
using Entitas;

namespace Alsanor.Hex4
{
	public class ReplaceSkillCrossLineCompanion : SkillPlaceSpecialCompanion
	{
		/// <summary>
		/// Unlike the base version, this does not call board.SetItemAt after InitSpecial.
		/// </summary>
		protected override void AddSpecial(int index)
		{
			Entity targetItem = board.GetItemAt(LayerId.Items, index);
			InitSpecial(targetItem, index);
		}

		protected override void InitSpecial(Entity item, int index)
		{
			skillType = CompanionTypeId.S_ReplaceCrossLine;
			var target = RemoveItem(index);
			// The entity from RemoveItem has no components left, so this dispatch rebuilds it
			// entirely from the string argument and the options.
			initItem.Dispatch(target, ">", GetMoveStartIndex(), new InitItemOptionsVO { initFromLevelData = false });
			item.AddComponent(CId.Companion_Skill_Add);
			AddMoveAnimation(target, index, GetMoveDelay(0));
		}
	}
}
