/*
 * Boost handler that accepts a cell when some item there has hitpoints or is a hittable boss,
 * unless any item there carries DestroyStopping.
 */
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Hex4 {
    public class HandleTileClearBoost : HandleBoost {
        public HandleTileClearBoost() {}

        protected override bool IsSelectable(int index) {
            IList<Entity> items = board.GetItemsAt(index);
            var isSelectable = false;
            for (int i = 0, iLen = items.Count; i < iLen; i++) {
                Entity item = items[i];
                if (item.HasComponent(CId.Hitpoints) || item.HasComponent(CId.HittableBoss)) {
                    isSelectable = true;
                }
                // DestroyStopping wins whatever the item order: the loop breaks with false even
                // after an earlier item set true.
                if (item.HasComponent(CId.DestroyStopping)) {
                    isSelectable = false;
                    break;
                }
            }
            return isSelectable;
        }
    }
}
