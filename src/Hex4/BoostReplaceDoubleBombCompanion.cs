/*
 * Reinitializes the activated cell's item as a double skill bomb.
 */
using Entitas;
namespace Alsanor.Hex4
{
	public class BoostReplaceDoubleBombCompanion  : BoostPlaceSpecialCompanion
	{
		protected override void InitSpecial(Entity item, int index)
		{
			itemFactory.InitSkillDoubleBomb(item, index);
		}
	}
}
