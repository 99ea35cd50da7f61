/*
 * Can only be placed on a cell that holds an item with hitpoints. It turns every item the board
 * reports in that cell's row into a horizontal bullet, marks it Activated and gives it a one-hit
 * Exploding component on all layers.
 */
using Entitas;

namespace Alsanor.Hex4
{
	public class ActivateSkillForceRowBulletCompanion : SkillPlaceSpecialCompanion
	{
		protected override bool CanPlaceSpecial(int index)
		{
			var items = board.GetItemsAt(index);
			bool hasHitpoints = false;
			foreach (var item in items)
			{
				hasHitpoints |= item.HasComponent(CId.Hitpoints);
			}
			return hasHitpoints;
		}

		/// <summary>
		/// The passed item is not used; the row is looked up from the index.
		/// </summary>
		protected override void InitSpecial(Entity _item, int index)
		{
			skillType = CompanionTypeId.S_ActivateForceRowBullet;
			var items = board.FindItemsAtSameRow(index);
			for (int i = 0; i < items.Count; ++i)
			{
				var item = items[i];
				// Each bullet is initialised at its own position, not at the activated index.
				int itemIndex = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
				itemFactory.InitBullet(item, itemIndex);
				ViewComponent viewComponent = item.GetComponent<ViewComponent>(CId.ViewComponent);
				viewComponent.prefabId = "Prefabs/Game/Items/BulletPrefab_Horizontal";
				item.AddComponent<Activated>(CId.Activated);
				// BulletShooting is removed after InitBullet, so each item carries only the
				// Exploding settings below.
				item.RemoveComponent(CId.BulletShooting);
				Alsanor.Hex4.Exploding exploding = item.AddComponent<Exploding>(CId.Exploding);
				exploding.radius = 0;
				exploding.amount = 1;
				exploding.destroyAllLayers = true;
			}
		}
	}
}
