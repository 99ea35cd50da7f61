/*
 * Initialises the chosen item through InitBullet and activates it at once.
 */
using Entitas;

namespace Alsanor.Hex4
{
    public class BoostActivateLineCompanion : BoostPlaceSpecialCompanion
    {
        protected override void InitSpecial(Entity item, int index)
        {
            itemFactory.InitBullet(item, index);
            item.AddComponent<Activated>(CId.Activated);
        }
    }
}
