/*
 * Turns the board items returned by FindRandomItemWithComponent into rainbows at their own
 * indices, ignoring the activated cell. The base Execute still requires CanPlaceSpecial to pass
 * first.
 */
using Entitas;
using System.Collections.Generic;
namespace Alsanor.Hex4
{
	public class BoostReplaceRainBombCompanion_R  : BoostPlaceSpecialCompanion
	{
        // Not Used : Just to fit into the falt of page Activate
        protected override void AddSpecial(int index)
        {
			// InitSpecial ignores both arguments.
			InitSpecial(null, 0);
		}

		protected override void InitSpecial(Entity item, int index)
		{
			// An empty dictionary leaves the board unchanged.
			Dictionary<int, Entity> possibleIndicesForSpecial = this.board.FindRandomItemWithComponent(LayerId.Items, 1);
			
			foreach (int index2 in possibleIndicesForSpecial.Keys)
			{
				Entity item2 = possibleIndicesForSpecial[index2];
				this.itemFactory.InitRainbow(item2, index2);
			}						
		}
	}
}
