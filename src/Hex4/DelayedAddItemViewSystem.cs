/*
 * Subtracts the ticker delta from the item's timer and, once it runs out, attaches the item's view
 * under a name taken from the entity's creation index, requests a screen-position update and
 * removes the timer so the view is added once.
 */
using Entitas;
using strange.extensions.injector.api;

namespace Alsanor.Hex4
{
    public class DelayedAddItemViewSystem : Hex4System
    {
        [Inject]
        public ITimeTicker timeTicker { get; set; }

        [Inject]
        public AddViewComponentSignal addViewComponent { get; set; }

        protected override int[] GetTypeIds()
        {
            return new[] { CId.DelayedAddItemView };
        }

        protected override void Process(Entitas.Entity item)
        {
            var timer = item.GetComponent<DelayedAddItemView>(CId.DelayedAddItemView);
            timer.timeLeft -= timeTicker.delta;

            // Using <= means a timer that overshoots, for example 0.05 left with a 0.1 delta,
            // still fires on that call.
            if (timer.timeLeft <= 0f)
            {
                var viewComponent = item.GetComponent<ViewComponent>(CId.ViewComponent);
                addViewComponent.Dispatch(viewComponent,
                                          item.creationIndex.ToString());
                item.RemoveComponent(CId.DelayedAddItemView);
                item.EnsureComponent(CId.UpdateScreenPosition);

                // Items with hitpoints get a HitpointsChanged event going from 0 to their current
                // amount.
                if (item.HasComponent(CId.Hitpoints))
                {
                    var hitpoints = item.GetComponent<Hitpoints>(CId.Hitpoints).amount;
                    var options = new System.Collections.Generic.Dictionary<string, object>();
                    options.Add("hitpoints", hitpoints);
                    options.Add("hitpointsStart", 0);

                    var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
                    var itemEvent = new ItemEvents.Event
                    {
                        id = ItemEventId.HitpointsChanged,
                        options = options
                    };
                    itemEvents.events.Add(itemEvent);
                }
                // Items on a board item layer also get a layer update request.
                if (item.HasComponent(CId.BoardItemLayer))
                {
                    item.EnsureComponent(CId.UpdateLayer);
                }
            }
        }
    }
}
