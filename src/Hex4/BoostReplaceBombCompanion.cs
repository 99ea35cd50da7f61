/*
 * Reinitializes the activated cell's item as a skill bomb.
 */
using Entitas;
namespace Alsanor.Hex4
{
	public class BoostReplaceBombCompanion  : BoostPlaceSpecialCompanion
	{
		protected override void InitSpecial(Entity item, int index)
		{
			itemFactory.InitSkillBomb(item, index);
		}
	}
}
