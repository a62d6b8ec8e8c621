// Stands in for the Entitas core: the live set of a pool's entities that match one matcher.
using System;
using System.Collections.Generic;

namespace Entitas {
    public delegate void GroupChanged(Group group, Entity entity, int index, IComponent component);

    public class Group {
        public event GroupChanged OnEntityAdded;
        public event GroupChanged OnEntityRemoved;

        readonly IMatcher _matcher;
        readonly HashSet<Entity> _entities = new HashSet<Entity>();
        Entity[] _entitiesCache;

        public Group(IMatcher matcher) {
            _matcher = matcher;
        }

        public int count { get { return _entities.Count; } }

        /// <summary>
        /// A snapshot: later changes to the group leave an array already handed out untouched.
        /// </summary>
        public Entity[] GetEntities() {
            if (_entitiesCache == null) {
                _entitiesCache = new Entity[_entities.Count];
                _entities.CopyTo(_entitiesCache);
            }

            return _entitiesCache;
        }

        /// <summary>
        /// Null when the group is empty; throws when it holds more than one entity.
        /// </summary>
        public Entity GetSingleEntity() {
            var entities = GetEntities();
            if (entities.Length > 1) {
                throw new Exception("Group " + _matcher + " holds " + entities.Length + " entities, expected at most one.");
            }

            return entities.Length == 1 ? entities[0] : null;
        }

        /// <summary>
        /// Fills a new group with the pool's existing entities, without events.
        /// </summary>
        internal void HandleEntitySilently(Entity entity) {
            if (_matcher.Matches(entity) && _entities.Add(entity)) {
                _entitiesCache = null;
            }
        }

        /// <summary>
        /// Called after a component was added or removed: the entity's present state decides
        /// whether it joins or leaves, so a change made by a handler meanwhile is respected.
        /// </summary>
        internal void HandleEntity(Entity entity, int index, IComponent component) {
            if (_matcher.Matches(entity)) {
                if (_entities.Add(entity)) {
                    _entitiesCache = null;
                    var added = OnEntityAdded;
                    if (added != null) {
                        added(this, entity, index, component);
                    }
                }
            } else if (_entities.Remove(entity)) {
                _entitiesCache = null;
                var removed = OnEntityRemoved;
                if (removed != null) {
                    removed(this, entity, index, component);
                }
            }
        }

        /// <summary>
        /// A replaced component is reported as removed (old), then added (new).
        /// </summary>
        internal void UpdateEntity(Entity entity, int index, IComponent previousComponent, IComponent newComponent) {
            if (!_entities.Contains(entity)) {
                HandleEntity(entity, index, newComponent);
                return;
            }

            var removed = OnEntityRemoved;
            if (removed != null) {
                removed(this, entity, index, previousComponent);
            }

            var added = OnEntityAdded;
            if (added != null && _entities.Contains(entity)) {
                added(this, entity, index, newComponent);
            }
        }

        internal void RemoveAllEventHandlers() {
            OnEntityAdded = null;
            OnEntityRemoved = null;
        }

        public override string ToString() {
            return "Group(" + _matcher + ")";
        }
    }
}
