using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Turns the cannons between moves (RotateCannonsSignal, from PrepareNextMove): every rotating
	/// item on the board that is due to turn (ToRotate, which a swap reloads: cannons and cannon
	/// gems) turns, to a random other direction when the settings say so (rotateCannonRandomly),
	/// else one step clockwise, and tells its view (Rotate). A cannon that is not rotating only
	/// drops ToRotate. After an item's activation the turn is left to RotateSystem, which handles
	/// that case in TurnEndActions.
	/// </summary>
	public class RotateCannons : Command
	{
		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		public override void Execute()
		{
			if (round.lastActionType == LastActionType.ActivateItem)
			{
				return;
			}
			foreach (Entity item in board.FindItemsWithComponent(LayerId.Items, CId.Rotating))
			{
				if (!item.HasComponent(CId.ToRotate) || item.HasComponent(CId.ToBeRemoved))
				{
					continue;
				}
				Rotating rotating = item.GetComponent<Rotating>(CId.Rotating);
				if (rotating.isRotating)
				{
					Rotate(item, rotating);
				}
				item.RemoveComponent(CId.ToRotate);
			}
		}

		private void Rotate(Entity item, Rotating rotating)
		{
			if (settings.rotateCannonRandomly)
			{
				var directions = new List<int> { 0, 1, 2, 3, 4, 5 };
				directions.Remove(rotating.direction);
				rotating.direction = directions[SeededRandom.NextInt(directions.Count)];
			}
			else
			{
				rotating.direction = (rotating.direction + 1) % AppConstants.FIELD_SIDES;
			}

			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event itemEvent = new ItemEvents.Event { id = ItemEventId.Rotate };
			itemEvent.options[EffectOptions.DIRECTION] = rotating.direction;
			itemEvents.events.Add(itemEvent);
		}
	}
}
