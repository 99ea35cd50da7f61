/*
 * Turns every item in the activated cell's row into an activated horizontal bullet that explodes
 * with radius 0 and amount 1 on all layers. The items come from FindItemsAtSameRow, and each is
 * reinitialised at its own board index.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class BoostActivateForceRowBulletCompanion : BoostPlaceSpecialCompanion
    {
        /// <summary>
        /// Accepts a cell if any of its entities has hitpoints.
        /// </summary>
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

        protected override void InitSpecial(Entity _item, int index)
        {
            List<Entity> rowItems = board.FindItemsAtSameRow(index);
            for (int i = 0; i < rowItems.Count; i++)
            {
                Entity item = rowItems[i];
                int curIndex = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
                itemFactory.InitBullet(item, curIndex);
                ViewComponent view =  item.GetComponent<ViewComponent>(CId.ViewComponent);
                // The prefab is set after InitBullet, so this is the value left on the view.
                view.prefabId = "Prefabs/Game/Items/BulletPrefab_Horizontal";
                item.AddComponent<Activated>(CId.Activated);
                // The BulletShooting component is removed and an Exploding component added in its
                // place, with the radius, amount and all-layer settings below.
                item.RemoveComponent(CId.BulletShooting);
                Exploding exploding = item.AddComponent<Exploding>(CId.Exploding);
                exploding.radius = 0;
                exploding.amount = 1;
                exploding.destroyAllLayers = true;
            }
        }
    }
}
