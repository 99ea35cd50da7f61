/*
 * Hits all layers at the board position of every Viral item on the Items layer. Items without a
 * BoardPosition are skipped, and each hit is dispatched with false.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
	public class BoostDissolveViralCompanion : strange.extensions.command.impl.Command
	{
		[Inject]
		public IBoard board
		{ get; set; }

		[Inject]
		public HitAllLayersSignal hitAllLayers
		{ get; set; }

		public override void Execute()
		{
			var itemsCandidates = board.FindItemsWithComponent(LayerId.Items, CId.ItemType);
            foreach (var entity in itemsCandidates)
            {
                var itemType = entity.GetComponent<ItemType>(CId.ItemType);
                if (itemType.id == ItemTypeId.Viral)
                {
					var boardPositionComp = entity.GetComponent<BoardPosition>(CId.BoardPosition);
                    if (boardPositionComp != null)
					{
						hitAllLayers.Dispatch(boardPositionComp.index, false);
					}
				}
			}
		}
	}
}
