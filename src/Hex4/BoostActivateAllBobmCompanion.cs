/*
 * Activates every item-layer entity that has the CanExploding component and a board position by
 * adding an Activated component to each one. Entities without a board position are left as they
 * are.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class BoostActivateAllBobmCompanion : Command
    {
        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public HitAllLayersSignal hitAllLayers { get; set; }

        public override void Execute()
        {
            var canBursterItems = board.FindItemsWithComponent(LayerId.Items, CId.CanExploding);
            foreach (var item in canBursterItems)
            {
                BoardPosition boardPos = item.GetComponent<BoardPosition>(CId.BoardPosition);
                if (boardPos != null)
                {
                    item.AddComponent<Activated>(CId.Activated);
                }
            }
        }
    }


}
