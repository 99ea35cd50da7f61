using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The hit that a special's shot or blast puts on a cell (HitCollateralSignal: the cell and
	/// whether every layer is destroyed). An item that goes off later when caught in a blast
	/// (CollateralDelay, as the black holes) is Triggered, to be activated on the next frame;
	/// any other cell is hit on all its layers.
	/// </summary>
	public class HitCollateral : Command
	{
		[Inject]
		public int index { get; set; }

		[Inject]
		public bool destroy { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public HitAllLayersSignal hitAllLayers { get; set; }

		public override void Execute()
		{
			if (!board.IsOnBoard(index))
			{
				return;
			}
			Entity item = board.GetItemAt(LayerId.Items, index);
			if (item != null && item.HasComponent(CId.CollateralDelay) && !item.HasComponent(CId.Activated)
				&& !item.HasComponent(CId.ToBeRemoved))
			{
				item.EnsureComponent(CId.Triggered);
				item.PreventComponent(CId.AutoMerging);
				ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
				ItemEvents.Event triggered = new ItemEvents.Event { id = ItemEventId.Triggered };
				triggered.AddBaseDelay(item);
				itemEvents.events.Add(triggered);
				return;
			}
			hitAllLayers.Dispatch(index, destroy);
		}
	}
}
