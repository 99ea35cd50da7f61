/*
 * Place-special variant that turns the cell into a bullet star already marked Activated, instead
 * of a Color1 gem.
 */
using Alsanor.Utils;
using Entitas;

namespace Alsanor.Hex4
{
    public class ActivateStarDroidCompanion : ActivatePlaceSpecialCompanion
    {
        protected override void InitSpecial(Entity item, int index)
        {
			this.skillType = CompanionTypeId.StarDroid;
			itemFactory.InitBulletStar(item, index);
			item.AddComponent<Activated>(CId.Activated);
        }
    }
}
