/*
 * Turns the placed companion item into a skill bomb through the item factory and marks it
 * Activated straight away.
 */
using Entitas;

namespace Alsanor.Hex4
{
    public class ActivateSkillBombCompanion : SkillPlaceSpecialCompanion
    {
        protected override void InitSpecial(Entity item, int index)
        {
            skillType = CompanionTypeId.S_ActivateBomb;
            itemFactory.InitSkillBombOne(item, index);
            item.AddComponent<Activated>(CId.Activated);
        }
    }
}
