// Stand-in for Entitas (ECS): owns the entities, pools them for reuse and keeps every matcher's collection up to date.
using System;
using System.Collections.Generic;

namespace Entitas
{
    public class EntityRepository
    {
        private readonly int _totalComponents;
        private readonly Stack<Entity> _pool = new Stack<Entity>();
        private readonly HashSet<Entity> _alive = new HashSet<Entity>();
        private readonly Dictionary<EntityMatcher, EntityCollection> _collections = new Dictionary<EntityMatcher, EntityCollection>();
        // For each component id, the collections whose matcher names it.
        private readonly List<EntityCollection>[] _collectionsByIndex;
        private int _nextCreationIndex;

        public EntityRepository(int totalComponents)
        {
            if (totalComponents <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(totalComponents));
            }
            _totalComponents = totalComponents;
            _collectionsByIndex = new List<EntityCollection>[totalComponents];
        }

        /// <summary>Hands out an empty live entity: a pooled one when there is one, else a new one.</summary>
        public Entity GetEntityFromPool()
        {
            Entity entity;
            if (_pool.Count > 0)
            {
                entity = _pool.Pop();
                // Components set on it while it was pooled (through a stale reference) do not come back.
                entity.ClearSilently();
            }
            else
            {
                entity = new Entity(this, _totalComponents);
            }
            entity.creationIndex = _nextCreationIndex++;
            entity.isAlive = true;
            _alive.Add(entity);
            // Only a matcher with no ids matches an entity without components.
            foreach (EntityCollection collection in _collections.Values)
            {
                collection.Update(entity);
            }
            return entity;
        }

        /// <summary>Takes the entity back: it loses its components and leaves every collection.</summary>
        public void PushToPool(Entity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }
            if (entity.repo != this)
            {
                throw new InvalidOperationException(entity + " belongs to another repository.");
            }
            if (!entity.isAlive)
            {
                return;
            }
            entity.RemoveAllComponents();
            entity.isAlive = false;
            _alive.Remove(entity);
            foreach (EntityCollection collection in _collections.Values)
            {
                collection.Update(entity);
            }
            _pool.Push(entity);
        }

        /// <summary>The collection for the matcher; equal matchers share one collection.</summary>
        public EntityCollection GetCollection(EntityMatcher matcher)
        {
            if (matcher == null)
            {
                throw new ArgumentNullException(nameof(matcher));
            }
            EntityCollection collection;
            if (_collections.TryGetValue(matcher, out collection))
            {
                return collection;
            }
            foreach (int index in matcher.indices)
            {
                if (index < 0 || index >= _totalComponents)
                {
                    throw new ArgumentOutOfRangeException(nameof(matcher), matcher + " names a component id outside 0.." + (_totalComponents - 1) + ".");
                }
            }
            collection = new EntityCollection(matcher);
            _collections.Add(matcher, collection);
            foreach (int index in matcher.indices)
            {
                if (_collectionsByIndex[index] == null)
                {
                    _collectionsByIndex[index] = new List<EntityCollection>();
                }
                _collectionsByIndex[index].Add(collection);
            }
            foreach (Entity entity in _alive)
            {
                collection.Update(entity);
            }
            return collection;
        }

        internal void OnComponentChanged(Entity entity, int index)
        {
            if (!entity.isAlive)
            {
                return;
            }
            List<EntityCollection> collections = _collectionsByIndex[index];
            if (collections == null)
            {
                return;
            }
            foreach (EntityCollection collection in collections)
            {
                collection.Update(entity);
            }
        }
    }
}
