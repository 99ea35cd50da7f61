using System.Collections.Generic;
using Entitas;

namespace Alsanor.Hex4
{
    /// <summary>
    /// Staggers the reactions of the cells that an effect reaches: every item on an affected cell
    /// (empty placeholders aside) gets a base delay for its item events (CId.ItemEventsBaseDelay,
    /// read by ItemEvents.Event.AddBaseDelay) of baseDelay plus animationDelay for each cell of
    /// distance from the effect's origin. An item that already waits keeps the shorter delay, so
    /// the first effect to reach it decides.
    /// </summary>
    public class AnimationHelper : IAnimationHelper
    {
        [Inject]
        public IBoard board { get; set; }

        public void AddDelayedAnimation(int index, IList<int> affectedIndices, float animationDelay, float baseDelay = 0)
        {
            foreach (int affectedIndex in affectedIndices)
            {
                float delay = baseDelay + animationDelay * board.GetDistance(index, affectedIndex);
                foreach (Entity item in board.GetItemsAt(affectedIndex))
                {
                    if (item.HasComponent(CId.Empty))
                    {
                        continue;
                    }
                    if (item.HasComponent(CId.ItemEventsBaseDelay))
                    {
                        Delay current = item.GetComponent<Delay>(CId.ItemEventsBaseDelay);
                        if (delay < current.delay)
                        {
                            current.delay = delay;
                        }
                    }
                    else
                    {
                        item.AddComponent<Delay>(CId.ItemEventsBaseDelay).delay = delay;
                    }
                }
            }
        }
    }
}
