/*
 * Queues a lightning effect on the origin entity. The event, of the injected type, carries the
 * screen positions of the affected indices and the display color. Each non-empty item at those
 * indices then gets its ItemEventsBaseDelay set to 0.8 s.
 */
using Alsanor.Utils;
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class ShowLightningBoltEffect: strange.extensions.command.impl.Command
	{
		private const float GEMS_DISSOLVE_DELAY = 0.8f;

		[Inject] 
		public ItemEventId itemEventId { get; set; }

		[Inject] 
		public Entity origin { get; set; }

        [Inject] 
        public List<int> colorIndices { get; set; }

		[Inject] 
		public ColorId colorId { get; set; }

		[Inject] 
		public IBoard board { get; set; }

		[Inject]
		public IColors colors { get; set; }

		public override void Execute()
		{
			ItemEvents itemEvents = origin.EnsureComponent<ItemEvents>(CId.ItemEvents);

			ItemEvents.Event ev = new ItemEvents.Event { id = itemEventId };

			ev.options["coordinates"] = GatherEffectCoordinates(colorIndices);
			ev.options["color"] = colors.GetColor(colorId);

			itemEvents.events.Add (ev);
			AddAnimationDelay (colorIndices, GEMS_DISSOLVE_DELAY, CId.ItemEventsBaseDelay);
        }

        /// <summary>
        /// Returns one screen position per index, in list order; a repeated index yields a repeated
        /// endpoint.
        /// </summary>
        protected List<Vector3> GatherEffectCoordinates(List<int> affectedIndices)
        {
            var lightningEndCoordinates = new List<Vector3>();
            for (int i = 0, c = affectedIndices.Count; i < c; i++)
            {
                int idx = affectedIndices[i];
                lightningEndCoordinates.Add(board.GetScreenPos(idx));
            }
            return lightningEndCoordinates;
        }

        /// <summary>
        /// Overwrites, rather than adds to, the chosen delay component on each item not marked
        /// Empty, and returns the delay it was given. Callers choose which component id holds the
        /// delay.
        /// </summary>
        protected float AddAnimationDelay(List<int> affectedIndices, float delay, int delayComponent)
		{
            for (int i = 0, c = affectedIndices.Count; i < c; i++)
            {
                int idx = affectedIndices[i];
                var items = board.GetItemsAt(idx);
                for (int j = 0; j < items.Count; j++)
                {
                    Entity item = items[j];
                    if (!item.HasComponent(CId.Empty))
                    {
                        Delay itemDelay = item.EnsureComponent<Delay>(delayComponent);
                        itemDelay.delay = delay;
                    }
                }
            }
            return delay;
		}
   
    }
}
