/*
 * Initialises the chosen item through InitSkillDoubleBomb and activates it at once.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class BoostActivateDoubleBombCompanion : BoostPlaceSpecialCompanion
    {
        protected override void InitSpecial(Entity item, int index)
        {
            itemFactory.InitSkillDoubleBomb(item, index);
            item.AddComponent<Activated>(CId.Activated);
        }
    }
}
