/*
 * A callback receiving the product array together with the query state.
 */
namespace Alsanor.InAppPurchase
{
    public delegate void ProductsLoadedEventHandler(Product[] products, ProductQueryState state);
}
