// Stand-in for Entitas (ECS): describes which entities a collection holds (all of a set of component ids).
using System;
using System.Linq;

namespace Entitas
{
    /// <summary>
    /// Only AllOf exists in this stub. Entitas matchers also offer AnyOf and NoneOf.
    /// </summary>
    public sealed class EntityMatcher : IEquatable<EntityMatcher>
    {
        private readonly int[] _allOf;

        private EntityMatcher(int[] allOf)
        {
            _allOf = allOf;
        }

        /// <summary>Matches entities that have every one of the given component ids.</summary>
        public static EntityMatcher AllOf(params int[] ids)
        {
            if (ids == null)
            {
                throw new ArgumentNullException(nameof(ids));
            }
            return new EntityMatcher(ids.Distinct().OrderBy(id => id).ToArray());
        }

        internal int[] indices
        {
            get { return _allOf; }
        }

        internal bool Matches(Entity entity)
        {
            for (int i = 0; i < _allOf.Length; i++)
            {
                if (!entity.HasComponent(_allOf[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public bool Equals(EntityMatcher other)
        {
            return other != null && _allOf.SequenceEqual(other._allOf);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as EntityMatcher);
        }

        public override int GetHashCode()
        {
            int hash = 17;
            foreach (int id in _allOf)
            {
                hash = hash * 31 + id;
            }
            return hash;
        }

        public override string ToString()
        {
            return "AllOf(" + string.Join(", ", _allOf) + ")";
        }
    }
}
