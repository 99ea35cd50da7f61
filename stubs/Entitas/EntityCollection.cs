// Stand-in for Entitas (ECS): the live entities that one matcher matches, kept up to date by the repository.
using System.Collections.Generic;

namespace Entitas
{
    public sealed class EntityCollection
    {
        private readonly EntityMatcher _matcher;
        // HashSet enumerates in the order of its internal slots, which depends only on the sequence of
        // adds and removes, so the same game run gives the same order.
        private readonly HashSet<Entity> _entities = new HashSet<Entity>();
        private Entity[] _snapshot;

        internal EntityCollection(EntityMatcher matcher)
        {
            _matcher = matcher;
        }

        internal EntityMatcher matcher
        {
            get { return _matcher; }
        }

        public bool isEmpty
        {
            get { return _entities.Count == 0; }
        }

        /// <summary>
        /// The entities matched at this moment. The array is never changed afterwards: a change to the
        /// collection makes a new array, so the caller may add and remove components while iterating it.
        /// </summary>
        public Entity[] GetEntities()
        {
            if (_snapshot == null)
            {
                _snapshot = new Entity[_entities.Count];
                _entities.CopyTo(_snapshot);
            }
            return _snapshot;
        }

        /// <summary>Adds or drops the entity after one of its components changed.</summary>
        internal void Update(Entity entity)
        {
            bool changed = entity.isAlive && _matcher.Matches(entity)
                ? _entities.Add(entity)
                : _entities.Remove(entity);
            if (changed)
            {
                _snapshot = null;
            }
        }
    }
}
