using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Hits a cell from the top down (HitAllLayersSignal: the cell and whether every layer is
	/// destroyed): the cover first, then the item, then the field. A layer that stops hits
	/// (HitStopping, as a cage or a dirt gem) keeps the layers below it from this hit, unless all
	/// layers are destroyed. The empty item a removed item leaves stops hits too, so a field is
	/// not hit again through a cell that was already cleared.
	/// </summary>
	public class HitAllLayers : Command
	{
		private static readonly LayerId[] TOP_DOWN = { LayerId.Covers, LayerId.Items, LayerId.Fields };

		[Inject]
		public int index { get; set; }

		[Inject]
		public bool destroyAllLayers { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public HitItemSignal hitItem { get; set; }

		public override void Execute()
		{
			if (!board.IsOnBoard(index))
			{
				return;
			}
			foreach (LayerId layerId in TOP_DOWN)
			{
				Entity item = board.GetItemAt(layerId, index);
				if (item == null)
				{
					continue;
				}
				bool stops = item.HasComponent(CId.HitStopping);
				hitItem.Dispatch(item, destroyAllLayers);
				if (stops && !destroyAllLayers)
				{
					return;
				}
			}
		}
	}
}
