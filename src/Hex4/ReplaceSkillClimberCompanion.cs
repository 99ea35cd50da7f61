/*
 * Replaces the activated item in place with a climber whose colour is picked at random by the
 * round, and ensures it carries HelpClimber.
 */
namespace Alsanor.Hex4
{
	public class ReplaceSkillClimberCompanion : SkillPlaceSpecialCompanion
	{
		protected override void InitSpecial(Entitas.Entity item, int index)
		{
			skillType = CompanionTypeId.S_ReplaceCliber;
			var colorId = round.GetRandomColor(false);
			itemFactory.InitClimber(item, index, colorId);
            item.EnsureComponent(CId.HelpClimber);
		}
	}
}
