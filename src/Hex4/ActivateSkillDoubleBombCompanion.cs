/*
 * Converts the activated item in place into a double-bomb skill item and adds Activated; the base
 * AddSpecial then writes it back to its cell.
 */
using Entitas;

namespace Alsanor.Hex4
{
	public class ActivateSkillDoubleBombCompanion : SkillPlaceSpecialCompanion
	{
		protected override void InitSpecial(Entity item, int index)
		{
			skillType = CompanionTypeId.S_ActovateDoubleBomb;
			itemFactory.InitSkillDoubleBomb(item, index);
			item.AddComponent<Activated>(CId.Activated);
		}
	}
}
