/*
 * Places a bullet-star item at the activated cell and marks it Activated at once.
 */
using Alsanor.Hex4;
using Entitas;

namespace Alsanor.Hex4
{
	public class BoostActivateStarDroidCompanion : BoostPlaceSpecialCompanion
	{
		protected override void InitSpecial(Entity item, int index)
		{
			itemFactory.InitBulletStar(item, index);
			item.AddComponent<Activated>(CId.Activated);
		}
	} 
}
