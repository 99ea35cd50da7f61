/*
 * Turns the activated item into a climber with a random color from the round and adds HelpClimber.
 */
using Entitas;
namespace Alsanor.Hex4
{
	public class BoostReplaceClimberCompanion  : BoostPlaceSpecialCompanion
	{
		protected override void InitSpecial(Entity item, int index)
		{
			// Climber needs active color.
			ColorId randomColor = this.round.GetRandomColor(false);
			itemFactory.InitClimber(item, index, randomColor);

			item.EnsureComponent(CId.HelpClimber);
		}
	}
}
