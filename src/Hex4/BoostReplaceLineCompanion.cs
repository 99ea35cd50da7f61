/*
 * Reinitializes the activated cell's item as a bullet.
 */
using Entitas;
namespace Alsanor.Hex4
{
	public class BoostReplaceLineCompanion  : BoostPlaceSpecialCompanion
	{
		protected override void InitSpecial(Entity item, int index)
		{
			itemFactory.InitBullet(item, index);
		}
	}
}
