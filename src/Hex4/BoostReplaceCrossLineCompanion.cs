/*
 * Reinitializes the activated cell's item as a cross-line skill item.
 */
using Entitas;
namespace Alsanor.Hex4
{
    public class BoostReplaceCrossLineCompanion : BoostPlaceSpecialCompanion
    {
        protected override void InitSpecial(Entity item, int index)
        {
            itemFactory.InitSkillCrossLine(item, index);
        }
    }
}
