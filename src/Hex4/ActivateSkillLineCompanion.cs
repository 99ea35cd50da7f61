/*
 * Converts the activated item in place into a bullet and adds Activated; the base AddSpecial then
 * writes it back to its cell.
 */
using Entitas;

namespace Alsanor.Hex4
{
	public class ActivateSkillLineCompanion : SkillPlaceSpecialCompanion
	{
		protected override void InitSpecial(Entity item, int index)
		{
			skillType = CompanionTypeId.S_ActivateLine;
			itemFactory.InitBullet(item, index);
			item.AddComponent<Activated>(CId.Activated);
		}
	}
}
