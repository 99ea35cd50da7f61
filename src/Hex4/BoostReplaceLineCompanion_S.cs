using Entitas;
namespace Alsanor.Hex4
{
	public class BoostReplaceLineCompanion_S  : BoostPlaceSpecialCompanion
	{
		protected override void InitSpecial(Entity item, int index)
		{
			// Makes the tapped item a single bullet that waits three moves before it can be used.
			itemFactory.InitBullet(item, index);
				
			// Add Component to let the Bomb convert in Normal Bomb
			// after 3 moves
			DelayMovesShooting delayMovesShootingComp = item.AddComponent<DelayMovesShooting>(CId.DelayMovesShooting);
			delayMovesShootingComp.deltaMoves = 3;
			this.companion.remainingMoves = 3;

			// Special colors are not as needed by the NextGen
			// Color Replace them with Red Bomb.
			BoardItemLayer boardItemLayer = item.EnsureComponent<BoardItemLayer>(CId.BoardItemLayer);
			boardItemLayer.id = LayerId.Items;
			boardItemLayer.spriteId = "red_droid";
			boardItemLayer.color = null;
			boardItemLayer.cullingLayer = 0;
			item.EnsureComponent(CId.UpdateLayer);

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
		}
	}
}
