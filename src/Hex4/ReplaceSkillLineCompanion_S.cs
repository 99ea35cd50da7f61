/*
 * Replaces the item at the activated cell with a line item that moves in from a fixed cell and is
 * held for 3 moves. It works like the random _RS variant but on the single chosen cell.
 */
namespace Alsanor.Hex4
{
	public class ReplaceSkillLineCompanion_S : SkillPlaceSpecialCompanion
	{
		protected override void AddSpecial(int index)
		{
			Entitas.Entity targetItem = board.GetItemAt(LayerId.Items, index);
			InitSpecial(targetItem, index);
		}

		protected override void InitSpecial(Entitas.Entity item_, int index)
		{
			skillType = CompanionTypeId.S_ReplaceLine_S3;
			var target = RemoveItem(index);
			initItem.Dispatch(target, "s", GetMoveStartIndex(), new InitItemOptionsVO(){ initFromLevelData = false }) ;
			// The item's deltaMoves and the companion's remainingMoves both start at 3;
			// PostSwapLineCompanion decrements the item's count on each swap and restores the item
			// at 0.
			var delayShooting = target.AddComponent<DelayMovesShooting>(CId.DelayMovesShooting);
			delayShooting.deltaMoves = 3;
			companion.remainingMoves = 3;

			var boardItemLayer = target.EnsureComponent<BoardItemLayer>(CId.BoardItemLayer);
			boardItemLayer.id = LayerId.Items;
			boardItemLayer.spriteId = "red_droid";
			boardItemLayer.color = null;
			boardItemLayer.cullingLayer = CullingLayer.Layer0;


			target.EnsureComponent(CId.UpdateLayer);

			// These removals come after the init dispatch, undoing components it set up;
			// PostSwapLineCompanion adds the same ten back, plus Triggered.
			target.RemoveComponent(CId.Swappable);
			target.RemoveComponent(CId.AlwaysSwappable);
			target.RemoveComponent(CId.Eatable);
			target.RemoveComponent(CId.Activatable);
			target.RemoveComponent(CId.AutoMerging);
			target.RemoveComponent(CId.BulletShooting);
			target.RemoveComponent(CId.Dissolvable);
			target.AddComponent(CId.Companion_Skill_Add);
			target.RemoveComponent(CId.ActivateOnceOnHit);
			target.RemoveComponent(CId.ToActivateOnceOnHit);
			target.RemoveComponent(CId.DissolveAfterActivation);

			AddMoveAnimation(target, index, GetMoveDelay(0));
		}
	}
}
