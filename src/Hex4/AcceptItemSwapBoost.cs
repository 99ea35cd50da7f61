/*
 * Completes the item swap boost by moving the items at the boost's first two selected indices into
 * each other's cells, both over the same configured duration. ProcessBoost reports success every
 * time.
 */
using UnityEngine;
using strange.extensions.command.impl;
using Entitas; 

namespace Alsanor.Hex4
{
    public class AcceptItemSwapBoost : AcceptBoost
    {
        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public MoveItemToSignal moveItemTo { get; set; }

        protected override BoostType boostType { get { return BoostType.ItemSwap; } }

        protected override bool ProcessBoost()
        {
            SwapItems(boost.GetSelectionAt(0), boost.GetSelectionAt(1));
            return true;
        }

        /// <summary>
        /// Both entities are fetched before either move is dispatched, so each move carries the
        /// item that was at its origin before the swap began.
        /// </summary>
        private void SwapItems(int originIndex, int targetIndex)
        {
            Entity originItem = board.GetItemAt(LayerId.Items, originIndex);
            Entity targetItem = board.GetItemAt(LayerId.Items, targetIndex);

            float duration = settings.swapItemBoostMoveDuration;
            moveItemTo.Dispatch(originItem, targetIndex, duration, false);
            moveItemTo.Dispatch(targetItem, originIndex, duration, false);
        }
    }
}
