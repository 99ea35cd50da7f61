/*
 * Answers questions about board items through the injected board. It tells whether an index is
 * blocked, swappable or holds a destructible blocker, and whether an item type can be dropped. One
 * walk over every board index feeds the per-type counts, entity lists and index lists. The checks
 * read component ids on the entities stacked at each index.
 */
using System;
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Hex4
{
    public class ItemHelper : IItemHelper
    {
		[Inject]
		public IBoard board { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        public ItemHelper() { }

        /// <summary>
        /// Only these three item types count as droppable.
        /// </summary>
        private static List<ItemTypeId> _dropItemTypes = new List<ItemTypeId>{
            ItemTypeId.Drop1,
            ItemTypeId.Drop2,
            ItemTypeId.Drop3
        };

        /// <summary>
        /// True when any item at the index has Blocking or SwapBlocking. The loop stops at the
        /// first such item, so the scan order does not change the result.
        /// </summary>
        public bool IsBlocked(int index)
        {
            var items = board.GetItemsAt(index);
            bool blocked = false;
            for (var i = items.Count - 1; i >= 0; i--)
            {
                Entity item = items[i];
                if (item.HasComponent(CId.Blocking) || item.HasComponent(CId.SwapBlocking))
                {
                    blocked = true;
                    break;
                }
            }
            return blocked;
        }

        /// <summary>
        /// SwapBlocking on any item wins over Swappable on any other. For example, an index with a
        /// Swappable gem and a SwapBlocking cover gives false. An index whose items have neither
        /// component also gives false.
        /// </summary>
        public bool IsSwappable(int index)
        {
            var items = board.GetItemsAt(index);
            bool swappable = false;
            bool swapBlocked = false;

            for (var i = items.Count - 1; i >= 0; i--)
            {
                Entity item = items[i];

                if (item.HasComponent(CId.SwapBlocking))
                {
                    swapBlocked = true;
                    break;
                }

                if (!swappable && item.HasComponent(CId.Swappable))
                {
                    swappable = true;
                }
            }

            return swapBlocked ? false : swappable;

        }

        public bool IsDroppable(ItemTypeId id)
        {
            return _dropItemTypes.Contains(id);
        }

        public bool IsDestructableBlocker(int index)
        {
            bool isDestructableBlocker = false;
            var items = board.GetItemsAt(index);
            for (int i = 0; i < items.Count; i++)
            {
                Entity item = items[i];
                // Null slots are skipped. Hitpoints and Blocking must sit on the same item; one
                // item with Hitpoints and another with Blocking does not count.
                if (item != null && item.HasComponent(CId.Hitpoints) && item.HasComponent(CId.Blocking))
                {
                    isDestructableBlocker = true;
                    break;
                }
            }
            return isDestructableBlocker;
        }

        /// <summary>
        /// Counts matching entities, not indices, so two matching items at one index add 2.
        /// </summary>
        public int AmountOnBoard(ItemTypeId id)
        {
            int amount = 0;
            IterateOverAllBoardItems(id, (index, item) =>
            {
                amount++;
            });
            return amount;
        }

        public List<Entity> GetItems(ItemTypeId id)
        {
            var items = new List<Entity>();
            IterateOverAllBoardItems(id, (index, item) =>
            {
                items.Add(item);
            });
            return items;
        }

        /// <summary>
        /// An index appears once per matching item at it, so the list can hold repeats.
        /// </summary>
        public List<int> GetIndices(ItemTypeId id)
        {
            var indices = new List<int>();
            IterateOverAllBoardItems(id, (index, item) =>
            {
                indices.Add(index);
            });
            return indices;
        }

        /// <summary>
        /// Visits the indices in board.allIndices order and the items at each index in list order.
        /// Null items and items without an ItemType component are skipped before the type is
        /// compared.
        /// </summary>
        public void IterateOverAllBoardItems(ItemTypeId id, Action<int, Entity> iterator)
        {
            for (int j = 0; j < board.allIndices.Count; j++)
            {
                int index = board.allIndices[j];
                var items = board.GetItemsAt(index);
                for (var i = 0; i < items.Count; i++)
                {
                    Entity item = items[i];
                    if (item != null && item.HasComponent(CId.ItemType))
                    {
                        var itemType = item.GetComponent<ItemType>(CId.ItemType);
                        if (itemType.id == id)
                        {
                            iterator(index, item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks only at the Items layer. An empty slot, an item with no ItemType, or an item of
        /// type Blocking all give true; any other type gives false.
        /// </summary>
        public bool IsBlockingOrGlue(int index)
        {
            Entity item = board.GetItemAt(LayerId.Items, index);
            if (item == null)
            {
                return true;
            }
            ItemType type = item.GetComponent<ItemType>(CId.ItemType);
            if (type == null)
            {
                return true;
            }
            if (type.id.Equals(ItemTypeId.Blocking))
            {
                return true;
            }
            return false;
        }
    }
}
