/*
 * Reinitializes the activated cell's item as a rainbow item.
 */
using Entitas;
namespace Alsanor.Hex4
{
	public class BoostReplaceRainBombCompanion  : BoostPlaceSpecialCompanion
	{
		protected override void InitSpecial(Entity item, int index)
		{
			itemFactory.InitRainbow(item, index);
		}
	}
}
