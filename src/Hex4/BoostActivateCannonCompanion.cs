/*
 * Hits all layers at the board position of every item-layer entity with the CannonShooting
 * component. The index comes from each entity's BoardPosition, so entities without one are
 * skipped.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class BoostActivateCannonCompanion : Command
    {
        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public HitAllLayersSignal hitAllLayers { get; set; }

        public override void Execute()
        {
            var cannonItems = board.FindItemsWithComponent(LayerId.Items, CId.CannonShooting);
            foreach (var item in cannonItems)
            {
                BoardPosition boardPos = item.GetComponent<BoardPosition>(CId.BoardPosition);
                if (boardPos != null)
                {
                    hitAllLayers.Dispatch(boardPos.index, false);
                }
            }
        }
    }
}
