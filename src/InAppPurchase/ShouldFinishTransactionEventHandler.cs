/*
 * A callback that answers asynchronously about a Transaction through a Promise<bool>.
 */
using Promises;

namespace Alsanor.InAppPurchase
{
    public delegate Promise<bool> ShouldFinishTransactionEventEventHandler(Transaction transaction);
}
