/*
 * Converts the activated item in place into a cross-line skill item and adds Activated; the base
 * AddSpecial then writes it back to its cell.
 */
using Entitas;

namespace Alsanor.Hex4
{
	public class ActivateSkillCrossLineCompanion : SkillPlaceSpecialCompanion
	{
		protected override void InitSpecial(Entity item, int index)
		{
			skillType = CompanionTypeId.S_ActivateCrossLine;
			itemFactory.InitSkillCrossLine(item, index);
			item.AddComponent<Activated>(CId.Activated);
		}
	}
}
