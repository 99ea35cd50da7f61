/*
 * Picks a random item-layer item and re-initialises it with the same string the single-cell rain
 * bomb companion uses, then animates it moving in from a fixed start cell. The activated cell is
 * ignored.
 */
namespace Alsanor.Hex4
{
	public class ReplaceSkillRainBombCompanion_R : SkillPlaceSpecialCompanion
	{
		protected override void AddSpecial(int index)
		{
			// skillType is set only after InitSpecial has run.
			InitSpecial(null, 0);
			skillType = CompanionTypeId.S_ReplaceRainBomb_R;
		}

		protected override void InitSpecial(Entitas.Entity item_, int index_)
		{
			// Each key of the returned map is a board index, which is used for both the removal
			// and the move target.
			var coloredItems = board.FindRandomItemWithComponent(LayerId.Items, 1);
			int itemCounter = 0;
			foreach (int index in coloredItems.Keys)
			{
				var item = RemoveItem(index);
				initItem.Dispatch(item, "r", GetMoveStartIndex(), new InitItemOptionsVO { initFromLevelData = false }) ;
				item.AddComponent(CId.Companion_Skill_Add);
				AddMoveAnimation(item, index, GetMoveDelay(0));
			}
		}
	}
}
