using Entitas;
using System.Collections.Generic;
namespace Alsanor.Hex4
{
	public class BoostReplaceBombCompanion_RS  : BoostPlaceSpecialCompanion
	{
        // Not Used : Just to fit into the falt of page Activate
        protected override void AddSpecial(int index)
        {
			InitSpecial(null, 0);
		}

		protected override void InitSpecial(Entity _item, int index)
		{
			// Up to three random items become dormant bombs; when none are found, remainingMoves
			// stays as it is.
			Dictionary<int, Entity> possibleIndicesForSpecial = this.board.FindRandomItemWithComponent(LayerId.Items, 3);

			if(possibleIndicesForSpecial.Count> 0)
			{
				// This matches the three move countdown set on each bomb below.
				companion.remainingMoves = 3;
			}

			foreach (int index2 in possibleIndicesForSpecial.Keys)
			{
				Entity item = possibleIndicesForSpecial[index2];
				this.itemFactory.InitSkillBomb(item, index2);

				// Add Component to let the Bomb convert in Normal Bomb
				// after 3 moves
				DelayMovesShooting delayMovesShootingComp = item.AddComponent<DelayMovesShooting>(CId.DelayMovesShooting);
				// The countdown goes down by one each move and the flags removed below return when
				// it reaches zero.
				delayMovesShootingComp.deltaMoves = 3;

				// Invalidate some of the default flags.
				// If move invalid is used, revert back item to normal
				// NextGen bombs.
				item.RemoveComponent(CId.Swappable);
				item.RemoveComponent(CId.AlwaysSwappable);
				item.RemoveComponent(CId.Eatable);
				item.RemoveComponent(CId.Activatable);
				item.RemoveComponent(CId.AutoMerging);
				item.RemoveComponent(CId.BulletShooting);
				item.RemoveComponent(CId.Dissolvable);
				item.RemoveComponent(CId.CollateralDelay);

				// Special colors are not as needed by the NextGen
				// Color Replace them with Red Bomb.
				BoardItemLayer boardItemLayer = item.EnsureComponent<BoardItemLayer>(CId.BoardItemLayer);
				boardItemLayer.id = LayerId.Items;
				boardItemLayer.spriteId = "red_droid";
				boardItemLayer.color = null;
				boardItemLayer.cullingLayer = 0;
				item.EnsureComponent(CId.UpdateLayer);
			}						
		}
	}
}
