/*
 * Initialises the chosen item through InitSkillCrossLine and activates it at once.
 */
using Entitas;

namespace Alsanor.Hex4
{
    public class BoostActivateCrossLineCompanion : BoostPlaceSpecialCompanion
    {
        protected override void InitSpecial(Entity item, int index)
        {
            itemFactory.InitSkillCrossLine(item, index);
            item.AddComponent<Activated>(CId.Activated);
        }
    }

}
