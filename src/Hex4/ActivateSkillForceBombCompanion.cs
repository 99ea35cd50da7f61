/*
 * Can only be placed on a cell that holds an item with hitpoints. It credits that item to the
 * level objectives, then turns it into a small black hole and marks it Activated.
 */
using Entitas;

namespace Alsanor.Hex4
{
	public class ActivateSkillForceBombCompanion : SkillPlaceSpecialCompanion
	{
		/// <summary>
		/// True when any item at the cell, on any layer, has Hitpoints.
		/// </summary>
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
		/// Credits the item's type with all its current hitpoints and, if the item is coloured, its
		/// colour with one.
		/// </summary>
		void AddToObjective(Entity item)
		{
			ItemType itemType = item.GetComponent<ItemType>(CId.ItemType);
			Hitpoints hp = item.GetComponent<Hitpoints>(CId.Hitpoints);
			objectives.AddType(itemType.id, hp.amount);
			if (item.HasComponent(CId.ItemColor))
			{
				ItemColor itemColor = item.GetComponent<ItemColor>(CId.ItemColor);
				objectives.AddColor(itemColor.id, 1);
			}
		}

		protected override void InitSpecial(Entity item, int index)
		{
			skillType = CompanionTypeId.S_ActivateForceBomb;
			// Runs before the factory call so the objectives read the item's type, hitpoints and
			// colour as they were before the conversion.
			AddToObjective(item);
			itemFactory.InitSmallBlackHole(item, index);
			item.AddComponent<Activated>(CId.Activated);
		}
	}
}
