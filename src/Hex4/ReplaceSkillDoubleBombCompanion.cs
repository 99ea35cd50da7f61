/*
 * Removes the item at the activated cell without scoring, re-creates the entity through initItem,
 * raises its Exploding amount to 2 and animates it moving in from a fixed start cell.
 */
using Entitas;

namespace Alsanor.Hex4
{
	public class ReplaceSkillDoubleBombCompanion : SkillPlaceSpecialCompanion
	{
		protected override void AddSpecial(int index)
		{
			Entity targetItem = board.GetItemAt(LayerId.Items, index);
			InitSpecial(targetItem, index);
		}

		protected override void InitSpecial(Entity item, int index)
		{
			skillType = CompanionTypeId.S_ReplaceDoubleBomb;
			var target = RemoveItem(index);
			initItem.Dispatch(target, "/", GetMoveStartIndex(), new InitItemOptionsVO { initFromLevelData = false });
			// Exploding is expected to come from the init dispatch; its amount is overwritten
			// after init, so the value set there does not survive.
			var exploding = target.GetComponent<Exploding>(CId.Exploding);
			exploding.amount = 2;
			target.AddComponent(CId.Companion_Skill_Add);
			AddMoveAnimation(target, index, GetMoveDelay(0));
		}
	}
}
