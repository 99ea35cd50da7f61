/*
 * Uses the companion with no board effect: only the shared bookkeeping and the item-handling
 * phase.
 */
namespace Alsanor.Hex4
{
    public class ActivateDefaultCompanion : ActivateCompanion
    {
        public override void Execute()
        {
            ActivatedCompanion();
            EnterHandleItemsPhase();
        }
    }
}
