/*
 * Creates and destroys Entitas entities, returns collections for an array of type ids, and exposes
 * an EntityRepository.
 */
using Entitas;

namespace Alsanor.Hex4
{
    public interface IEntityCache
    {
        Entity CreateEntity();
        void DestroyEntity(Entity item);

        EntityCollection GetCollection(int[] typeIds);
        EntityRepository repo { get; }
    }
}
