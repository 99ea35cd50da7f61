/*
 * Wraps an EntityRepository that pools entities and returns collections of entities that have a
 * set of components.
 */
using Entitas;

namespace Alsanor.Hex4
{
    public class EntityCache : IEntityCache
    {
        public EntityRepository repo { get; private set; }
        
        public EntityCache()
        { }

        /// <summary>
        /// Runs after injection and creates the repository sized by CId.count, so no other method
        /// can be used before it.
        /// </summary>
        [PostConstruct]
        public void Init()
        {
            repo = new EntityRepository(CId.count);
        }

        public Entity CreateEntity()
        {
            return repo.GetEntityFromPool();
        }

        /// <summary>
        /// The entity is returned to the pool for reuse by CreateEntity rather than discarded.
        /// </summary>
        public void DestroyEntity(Entity item)
        {
            repo.PushToPool(item);
        }

        public EntityCollection GetCollection(int[] typeIds)
        {
            // AllOf matches only entities that have every listed component id.
            var matcher = EntityMatcher.AllOf(typeIds);
            return repo.GetCollection(matcher);
        }
    }
}
