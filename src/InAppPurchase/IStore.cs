/*
 * Defines a store abstraction. Callers assign callbacks through write-only properties, which
 * cannot be read back, configure the store with Setup, start purchases by product id, and read the
 * product array and current ProductQueryState. The transaction callbacks identify their
 * transaction by product id.
 */
using Promises;
using UnityEngine;

namespace Alsanor.InAppPurchase
{
    public interface IStore
    {
        ProductsLoadedEventHandler ProductsLoadedEvent
        {
            set;
        }

        /// <summary>
        /// Unlike the other callbacks, this one returns a Promise&lt;bool&gt;, so the answer for a
        /// transaction can arrive later rather than at once.
        /// </summary>
        ShouldFinishTransactionEventEventHandler ShouldFinishTransactionEvent
        {
            set;
        }

        TransactionSucceededEventHandler TransactionSucceededEvent
        {
            set;
        }

        TransactionDeferredEventHandler TransactionDeferredEvent
        {
            set;
        }

        TransactionCancelledEventHandler TransactionCancelledEvent
        {
            set;
        }

        TransactionFailedEventHandler TransactionFailedEvent
        {
            set;
        }

        LogNativeMessageEventHandler LogNativeMessageEvent
        {
            set;
        }

        void Setup(StoreInitData data);

        void Purchase(string productId);

        Product[] products { get; }
        ProductQueryState queryState { get; }
    }
}
