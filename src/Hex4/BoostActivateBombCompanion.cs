/*
 * Initialises the chosen item through InitSkillBombOne and activates it at once.
 */
using Entitas;

namespace Alsanor.Hex4
{
    public class BoostActivateBombCompanion : BoostPlaceSpecialCompanion
    {
        protected override void InitSpecial(Entity item, int index)
        {
            itemFactory.InitSkillBombOne(item, index);
            item.AddComponent<Activated>(CId.Activated);
        }
    }
}
