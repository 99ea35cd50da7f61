/*
 * After a swap, counts companion.remainingMoves down by one and stops at 0, so 2 becomes 1 and 0
 * stays 0.
 */
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    class PostSwapCompanion : Command
    {
        [Inject]
        public ICompanion companion { get; set; }
        [Inject]
        public IBoard board { get; set; }
        [Inject]
        public IItemFactory itemFactory { get; set; }

        public override void Execute()
        {
            DecreaseRemainingMoves();
        }

        protected void DecreaseRemainingMoves()
        {
            if (companion.remainingMoves > 0)
            {
                --companion.remainingMoves;
            }
        }
    }
}
