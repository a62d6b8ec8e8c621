// Stands in for the Entitas core: an entity holds its components by index and reports each change.
using System;
using System.Collections.Generic;

namespace Entitas {
    public delegate void EntityChanged(Entity entity, int index, IComponent component);
    public delegate void ComponentReplaced(Entity entity, int index, IComponent previousComponent, IComponent newComponent);

    public partial class Entity {
        public event EntityChanged OnComponentAdded;
        public event EntityChanged OnComponentRemoved;
        public event ComponentReplaced OnComponentReplaced;

        readonly IComponent[] _components;
        readonly HashSet<object> _owners = new HashSet<object>();
        readonly int _creationIndex;

        public Entity(int totalComponents, int creationIndex) {
            _components = new IComponent[totalComponents];
            _creationIndex = creationIndex;
        }

        /// <summary>
        /// Nothing stops a change to a destroyed entity in this stub, since it keeps no enabled
        /// flag; Entitas throws when a component is added, removed or replaced on an entity that is
        /// no longer enabled.
        /// </summary>
        public Entity AddComponent(int index, IComponent component) {
            if (HasComponent(index)) {
                throw new Exception("Cannot add component " + index + " to " + this + ": it already has one.");
            }

            _components[index] = component;
            var handler = OnComponentAdded;
            if (handler != null) {
                handler(this, index, component);
            }

            return this;
        }

        public Entity RemoveComponent(int index) {
            if (!HasComponent(index)) {
                throw new Exception("Cannot remove component " + index + " from " + this + ": it has none.");
            }

            var previous = _components[index];
            _components[index] = null;
            var handler = OnComponentRemoved;
            if (handler != null) {
                handler(this, index, previous);
            }

            return this;
        }

        /// <summary>
        /// Adds the component when the entity has none at that index.
        /// </summary>
        public Entity ReplaceComponent(int index, IComponent component) {
            if (!HasComponent(index)) {
                return AddComponent(index, component);
            }

            var previous = _components[index];
            _components[index] = component;
            var handler = OnComponentReplaced;
            if (handler != null) {
                handler(this, index, previous, component);
            }

            return this;
        }

        /// <summary>
        /// An absent component gives null in this stub, unlike Entitas, which throws because the
        /// entity lacks it.
        /// </summary>
        public IComponent GetComponent(int index) {
            return _components[index];
        }

        public bool HasComponent(int index) {
            return _components[index] != null;
        }

        public bool HasComponents(int[] indices) {
            foreach (var index in indices) {
                if (_components[index] == null) {
                    return false;
                }
            }

            return true;
        }

        public bool HasAnyComponent(int[] indices) {
            foreach (var index in indices) {
                if (_components[index] != null) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks each slot as it goes, so handlers may remove components during the loop.
        /// </summary>
        public void RemoveAllComponents() {
            for (int i = 0; i < _components.Length; i++) {
                if (_components[i] != null) {
                    RemoveComponent(i);
                }
            }
        }

        public void Retain(object owner) {
            if (!_owners.Add(owner)) {
                throw new Exception(this + " is already retained by " + owner + ".");
            }
        }

        /// <summary>
        /// Release only forgets the owner here; in Entitas the last release also raises an event
        /// that the pool uses to take the entity back.
        /// </summary>
        public void Release(object owner) {
            if (!_owners.Remove(owner)) {
                throw new Exception(this + " is not retained by " + owner + ".");
            }
        }

        /// <summary>
        /// Called by the pool once the components are gone: later changes reach no group. The
        /// object is never reused.
        /// </summary>
        internal void Destroy() {
            OnComponentAdded = null;
            OnComponentRemoved = null;
            OnComponentReplaced = null;
        }

        public override string ToString() {
            var names = new List<string>();
            foreach (var component in _components) {
                if (component != null) {
                    names.Add(component.GetType().Name);
                }
            }

            return "Entity_" + _creationIndex + "(" + string.Join(", ", names) + ")";
        }
    }
}
