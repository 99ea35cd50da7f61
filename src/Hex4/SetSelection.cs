using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Shows or hides the selection of a cell's item (SetSelectionSignal: the cell and whether it
	/// is selected), for a tapped gem, a boost's or the companion's target: a Selected event with
	/// the state for the item's view. A cell off the board is ignored.
	/// </summary>
	public class SetSelection : Command
	{
		[Inject]
		public int index { get; set; }

		[Inject]
		public bool selected { get; set; }

		[Inject]
		public IBoard board { get; set; }

		public override void Execute()
		{
			if (index < 0 || index >= board.count)
			{
				return;
			}
			Entity item = board.GetItemAt(LayerId.Items, index);
			if (item == null)
			{
				return;
			}
			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event selection = new ItemEvents.Event { id = ItemEventId.Selected };
			selection.options["selected"] = selected;
			itemEvents.events.Add(selection);
		}
	}
}
