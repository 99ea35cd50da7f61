/*
 * A callback handed an SbsMergeOperation; it returns nothing.
 */
namespace Alsanor.Services.KeyValueStore
{
    public delegate void SbsMergeOperationHandler(SbsMergeOperation mergeOperation);
}
