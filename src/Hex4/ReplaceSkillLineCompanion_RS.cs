/*
 * Picks a random set of item-layer items and replaces each with a new line item that moves in from
 * a fixed cell. Each item is held for 3 moves: DelayMovesShooting is set to 3, and the components
 * that let it be swapped, eaten, merged, activated or shot are removed. PostSwapLineCompanion
 * counts that delay down and adds the components back.
 */
namespace Alsanor.Hex4
{
	public class ReplaceSkillLineCompanion_RS : SkillPlaceSpecialCompanion
	{
		/// <summary>
		/// The activated cell is ignored; skillType is set only after InitSpecial has run.
		/// </summary>
		protected override void AddSpecial(int index)
		{
			InitSpecial(null, 0);
			skillType = CompanionTypeId.S_ReplaceLine_RS;
		}

		protected override void InitSpecial(Entitas.Entity _item, int _index)
		{
			var coloredItems = board.FindRandomItemWithComponent(LayerId.Items, 4);
			int itemCounter = 0;

			// The companion's remaining moves are set to 3, matching each item's delay, only when
			// at least one item was found.
			if (coloredItems.Count > 0)
			{
				companion.remainingMoves = 3;
			}
			
			foreach (int index in coloredItems.Keys)
			{
				// RemoveItem strips every component, so the dispatch below rebuilds the entity
				// before the strip that follows.
				var item = RemoveItem(index);
				initItem.Dispatch(item, "s", GetMoveStartIndex(), new InitItemOptionsVO { initFromLevelData = false }) ;
				var delayShooting = item.AddComponent<DelayMovesShooting>(CId.DelayMovesShooting);
				delayShooting.deltaMoves = 3;
				item.RemoveComponent(CId.Swappable);
				item.RemoveComponent(CId.AlwaysSwappable);
				item.RemoveComponent(CId.Eatable);
				item.RemoveComponent(CId.Activatable);
				item.RemoveComponent(CId.AutoMerging);
				item.RemoveComponent(CId.BulletShooting);
				item.RemoveComponent(CId.Dissolvable);
				item.RemoveComponent(CId.ActivateOnceOnHit);
				item.RemoveComponent(CId.ToActivateOnceOnHit);
				item.RemoveComponent(CId.DissolveAfterActivation);

				// The layer settings are overwritten after init to a fixed sprite with no colour,
				// and UpdateLayer is ensured alongside them.
				var boardItemLayer = item.EnsureComponent<BoardItemLayer>(CId.BoardItemLayer);
				boardItemLayer.id = LayerId.Items;
				boardItemLayer.spriteId = "red_droid";
				boardItemLayer.color = null;
				boardItemLayer.cullingLayer = CullingLayer.Layer0;
				item.EnsureComponent(CId.UpdateLayer);
				item.AddComponent(CId.Companion_Skill_Add);
				// Every item gets GetMoveDelay(0), which is 0.3, so all of them start moving
				// together rather than staggered.
				AddMoveAnimation(item, index, GetMoveDelay(0));
			}
		}
	}
}
