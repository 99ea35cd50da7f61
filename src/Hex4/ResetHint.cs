using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Takes the hint away (ResetHintSignal): the hinted items stop showing it (a Hint event that
	/// is off) and no move is suggested any more.
	/// </summary>
	public class ResetHint : Command
	{
		[Inject]
		public IHint hint { get; set; }

		public override void Execute()
		{
			foreach (Entity item in hint.hintedItems)
			{
				ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
				ItemEvents.Event hintEvent = new ItemEvents.Event { id = ItemEventId.Hint };
				hintEvent.options["active"] = false;
				itemEvents.events.Add(hintEvent);
			}
			hint.hintedItems.Clear();
			hint.suggestedMove = null;
		}
	}
}
