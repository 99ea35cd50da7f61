using Entitas;
using System.Collections.Generic;
namespace Alsanor.Hex4
{
	public class BoostReplaceLineCompanion_RS  : BoostPlaceSpecialCompanion
	{
        // Not Used : Just to fit into the falt of page Activate
        protected override void AddSpecial(int index)
		{
			InitSpecial(null, 0);
		}

		protected override void InitSpecial(Entity _item, int index)
		{
			// Works like the bomb variant, but turns up to four random items into dormant bullets,
			// each with a three move countdown.
			Dictionary<int, Entity> possibleIndicesForSpecial = this.board.FindRandomItemWithComponent(LayerId.Items, 4);

			if(possibleIndicesForSpecial.Count> 0)
			{
				// The companion shows three remaining moves, matching each bullet's countdown.
				companion.remainingMoves = 3;
			}

			foreach (int index2 in possibleIndicesForSpecial.Keys)
			{
				Entity item = possibleIndicesForSpecial[index2];
				this.itemFactory.InitBullet(item, index2);

				// Add Component to let the Bomb convert in Normal Bomb
				// after 3 moves
				DelayMovesShooting delayMovesShootingComp = item.AddComponent<DelayMovesShooting>(CId.DelayMovesShooting);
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
