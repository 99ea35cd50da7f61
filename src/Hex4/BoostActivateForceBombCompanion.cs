/*
 * Places an activated small black hole on a cell where any entity has hitpoints, first counting
 * the replaced item toward its objectives.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class BoostActivateForceBombCompanion : BoostPlaceSpecialCompanion
    {
        protected override bool CanPlaceSpecial(int index)
        {
            IList<Entity> items = board.GetItemsAt(index);
            bool dissolvable = false;
            foreach (Entity item in items)
            {
                dissolvable |= item.HasComponent(CId.Hitpoints);
            }
            return dissolvable;
        }

        protected override void InitSpecial(Entity item, int index)
        {
            // Runs before the item is reinitialised, so the item's original type and colour are
            // counted.
            AddToObjective(item);
            itemFactory.InitSmallBlackHole(item, index);
            item.AddComponent<Activated>(CId.Activated);
        }
    }
}
