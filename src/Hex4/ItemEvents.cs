/*
 * Per-entity list of pending item events, each with an id, a delay and an options dictionary for
 * extra data such as a color or a target position. GetEventByID returns the first event with a
 * matching id, or null.
 */
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Hex4
{
    public class ItemEvents : Hex4Component
    {
		public ItemEvents() : base ()
		{
			this.events = new List<Event>();
		}

        public List<Event> events { get; set; }


		public Event GetEventByID(ItemEventId eventID)
		{
			for (int i = 0; i < events.Count; i++)
			{
				Event ev = events[i];
				if (ev.id == eventID)
				{
					return ev;
				}
			}
			return null;
		}

        public class Event
		{
            public Event ()
            {
                options = new Dictionary<string, object>();
            }

            public ItemEventId id  { get; set; }
            public Dictionary<string, object> options { get; set; }
            public float delay { get; set; }

			public void AddBaseDelay(Entitas.Entity item)
			{
				if(item.HasComponent(CId.ItemEventsBaseDelay))
				{
					// Replaces the delay rather than adding to it, and only when the entity has an
					// ItemEventsBaseDelay component.
					delay = item.GetComponent<Delay>(CId.ItemEventsBaseDelay).delay;
				}
			}
		}
    }
}    
