/*
 * Board queries by cell index or item type id. They cover blocking, swap and destructibility
 * checks and counts. Lookups return entities or indices, or call a callback with each item's index
 * and entity.
 */
using System;
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Hex4
{
	public interface IItemHelper
	{
		bool IsBlocked(int index);

		bool IsSwappable(int index);

		bool IsDroppable(ItemTypeId id);

		bool IsDestructableBlocker(int index);

		int AmountOnBoard(ItemTypeId id);

		List<Entity> GetItems(ItemTypeId id);
		List<int> GetIndices(ItemTypeId id);

		void IterateOverAllBoardItems(ItemTypeId id, Action<int, Entity> iterator);

		bool IsBlockingOrGlue(int index);
	}
}
