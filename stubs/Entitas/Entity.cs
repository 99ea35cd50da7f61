// Stand-in for Entitas (ECS): an entity, a row of component slots indexed by the game's component ids (CId).
using System;

namespace Entitas
{
    public class Entity
    {
        private readonly EntityRepository _repo;
        private readonly IComponent[] _components;

        internal Entity(EntityRepository repo, int totalComponents)
        {
            _repo = repo;
            _components = new IComponent[totalComponents];
        }

        /// <summary>Counts up for every entity handed out by the repository, reused ones included.</summary>
        public int creationIndex { get; internal set; }

        /// <summary>True from GetEntityFromPool until PushToPool. Only live entities are in collections.</summary>
        internal bool isAlive { get; set; }

        internal EntityRepository repo
        {
            get { return _repo; }
        }

        public bool HasComponent(int index)
        {
            return _components[CheckIndex(index)] != null;
        }

        public bool HasComponents(params int[] indices)
        {
            foreach (int index in indices)
            {
                if (!HasComponent(index))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>The component in the slot, or null when the entity does not have it.</summary>
        public IComponent GetComponent(int index)
        {
            return _components[CheckIndex(index)];
        }

        /// <summary>The component in the slot, or null when the entity does not have it.</summary>
        public T GetComponent<T>(int index) where T : class, IComponent
        {
            IComponent component = _components[CheckIndex(index)];
            if (component == null)
            {
                return null;
            }
            T typed = component as T;
            if (typed == null)
            {
                throw new InvalidCastException("Component " + index + " is a " + component.GetType().Name
                    + ", not a " + typeof(T).Name + ".");
            }
            return typed;
        }

        /// <summary>Puts a new T in the slot, replacing any component that was there, and returns it.</summary>
        public T AddComponent<T>(int index) where T : class, IComponent, new()
        {
            T component = new T();
            SetComponent(index, component);
            return component;
        }

        /// <summary>Puts the given component in the slot, replacing any component that was there; null empties the slot.</summary>
        public void AddComponent(int index, IComponent component)
        {
            SetComponent(index, component);
        }

        /// <summary>Marks the entity with a component that carries no data. A component already there stays.</summary>
        public void AddComponent(int index)
        {
            if (!HasComponent(index))
            {
                SetComponent(index, FlagComponent.instance);
            }
        }

        /// <summary>Returns the component in the slot; adds a new T first when there is none.</summary>
        public T EnsureComponent<T>(int index) where T : class, IComponent, new()
        {
            T component = GetComponent<T>(index);
            return component ?? AddComponent<T>(index);
        }

        /// <summary>Adds a data-less component when the slot is empty; leaves a present one untouched.</summary>
        public void EnsureComponent(int index)
        {
            AddComponent(index);
        }

        /// <summary>Empties the slot. Nothing happens when the entity does not have the component.</summary>
        public void RemoveComponent(int index)
        {
            if (HasComponent(index))
            {
                SetComponent(index, null);
            }
        }

        /// <summary>Empties the slot and returns the component it held (null when there was none).</summary>
        public T RemoveComponent<T>(int index) where T : class, IComponent
        {
            T component = GetComponent<T>(index);
            RemoveComponent(index);
            return component;
        }

        /// <summary>
        /// Makes sure the entity does not have the component, whether or not it had it: the counterpart
        /// of EnsureComponent. The callers use it to clear one-frame markers (UpdateLayer, Damage, ...).
        /// </summary>
        public void PreventComponent(int index)
        {
            RemoveComponent(index);
        }

        /// <summary>
        /// Tells the collections that the component's values were changed in place. Collections match by
        /// presence only, so they keep the entity; the call checks that the component is there.
        /// </summary>
        public void UpdateComponent(int index)
        {
            if (!HasComponent(index))
            {
                throw new InvalidOperationException("UpdateComponent(" + index + "): the entity has no such component.");
            }
            _repo.OnComponentChanged(this, index);
        }

        public void RemoveAllComponents()
        {
            for (int index = 0; index < _components.Length; index++)
            {
                if (_components[index] != null)
                {
                    SetComponent(index, null);
                }
            }
        }

        /// <summary>Empties every slot without telling the collections (the entity is in none of them).</summary>
        internal void ClearSilently()
        {
            Array.Clear(_components, 0, _components.Length);
        }

        private void SetComponent(int index, IComponent component)
        {
            bool wasPresent = _components[CheckIndex(index)] != null;
            _components[index] = component;
            if (wasPresent != (component != null))
            {
                _repo.OnComponentChanged(this, index);
            }
        }

        private int CheckIndex(int index)
        {
            if (index < 0 || index >= _components.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(index), index,
                    "Component ids run from 0 to " + (_components.Length - 1) + ".");
            }
            return index;
        }

        public override string ToString()
        {
            return "Entity_" + creationIndex;
        }

        /// <summary>The shared component that marks a data-less component id.</summary>
        private sealed class FlagComponent : IComponent
        {
            public static readonly FlagComponent instance = new FlagComponent();
        }
    }
}
