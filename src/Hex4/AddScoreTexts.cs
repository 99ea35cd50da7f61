using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Shows what each cell scored in the last scoring (AddScoreTextsSignal): a Score event with
	/// the points on the cell's item, for its view's score text, then the cells' scores start
	/// over (the round's total stays).
	/// </summary>
	public class AddScoreTexts : Command
	{
		[Inject]
		public IScore score { get; set; }

		[Inject]
		public IBoard board { get; set; }

		public override void Execute()
		{
			for (int index = 0; index < board.count; index++)
			{
				int points = score.GetFieldScore(index);
				if (points <= 0)
				{
					continue;
				}
				Entity item = board.GetItemAt(LayerId.Items, index) ?? board.GetItemAt(LayerId.Fields, index);
				if (item == null)
				{
					continue;
				}
				ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
				ItemEvents.Event scoreEvent = new ItemEvents.Event { id = ItemEventId.Score };
				scoreEvent.options["score"] = points;
				itemEvents.events.Add(scoreEvent);
			}
			score.Reset();
		}
	}
}
