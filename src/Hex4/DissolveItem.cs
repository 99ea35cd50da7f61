using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Plays the dissolve of a removed item (DissolveItemSignal): a Dissolve event for its view at
	/// the item's base delay and the item's removal sound (its PlaySoundAtLayerHit sound, else the
	/// match sound of a gem). Only dissolvable items dissolve; a special that fires plays its own
	/// activation instead. The removal itself is RemoveAndScoreItem's.
	/// </summary>
	public class DissolveItem : Command
	{
		[Inject]
		public Entity item { get; set; }

		public override void Execute()
		{
			if (item == null || !item.HasComponent(CId.Dissolvable))
			{
				return;
			}

			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			if (itemEvents.GetEventByID(ItemEventId.Dissolve) == null)
			{
				ItemEvents.Event dissolve = new ItemEvents.Event { id = ItemEventId.Dissolve };
				dissolve.AddBaseDelay(item);
				itemEvents.events.Add(dissolve);
			}

			if (item.HasComponent(CId.Activatable))
			{
				return;
			}
			float delay = 0f;
			if (item.HasComponent(CId.ItemEventsBaseDelay))
			{
				delay = item.GetComponent<Delay>(CId.ItemEventsBaseDelay).delay;
			}
			PlaySound layerSound = item.GetComponent<PlaySound>(CId.PlaySoundAtLayerHit);
			if (layerSound != null)
			{
				PlaySound sound = item.EnsureComponent<PlaySound>(CId.PlaySound);
				sound.audioId = layerSound.audioId;
				sound.delay = delay;
			}
			else if (item.HasComponent(CId.ItemColor) && !item.HasComponent(CId.PlaySound))
			{
				PlaySound sound = item.AddComponent<PlaySound>(CId.PlaySound);
				sound.audioId = AudioId.Match;
				sound.delay = delay;
			}
		}
	}
}
