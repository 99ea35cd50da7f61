/*
 * Turns the placed item into a bomb, tags it Companion_Skill_Add and marks it Activated.
 */
namespace Alsanor.Hex4
{
    public class ActivateInstaBombCompanion : ActivatePlaceSpecialCompanion
    {
        protected override void InitSpecial(Entitas.Entity item, int index)
        {
            skillType = CompanionTypeId.InstaBomb;
            itemFactory.InitBomb(item, index);
            item.AddComponent(CId.Companion_Skill_Add);
            item.AddComponent<Activated>(CId.Activated);
        }
    }
}
