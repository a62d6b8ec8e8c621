// Stands in for the Entitas core: a pool creates and destroys entities and keeps one group per matcher.
using System;
using System.Collections.Generic;

namespace Entitas {
    public partial class Pool {
        readonly int _totalComponents;
        readonly int _startCreationIndex;
        readonly PoolMetaData _metaData;
        int _creationIndex;

        readonly HashSet<Entity> _entities = new HashSet<Entity>();
        Entity[] _entitiesCache;

        // Matchers compare by value, so a matcher built afresh finds the group made earlier.
        readonly Dictionary<IMatcher, Group> _groups = new Dictionary<IMatcher, Group>();
        readonly List<Group>[] _groupsForIndex;

        public Pool(int totalComponents, int startCreationIndex, PoolMetaData metaData) {
            _totalComponents = totalComponents;
            _startCreationIndex = startCreationIndex;
            _creationIndex = startCreationIndex;
            _metaData = metaData;
            _groupsForIndex = new List<Group>[totalComponents];
        }

        public Entity CreateEntity() {
            var entity = new Entity(_totalComponents, _creationIndex++);
            entity.OnComponentAdded += updateGroupsComponentAddedOrRemoved;
            entity.OnComponentRemoved += updateGroupsComponentAddedOrRemoved;
            entity.OnComponentReplaced += updateGroupsComponentReplaced;
            _entities.Add(entity);
            _entitiesCache = null;
            return entity;
        }

        /// <summary>
        /// Removes every component (the groups see each removal), then drops the entity. An owner
        /// still retaining it keeps a dead, empty object.
        /// </summary>
        public void DestroyEntity(Entity entity) {
            if (!_entities.Contains(entity)) {
                throw new Exception("Cannot destroy " + entity + ": it is not in pool " + _metaData.poolName + ".");
            }

            entity.RemoveAllComponents();
            _entities.Remove(entity);
            _entitiesCache = null;
            entity.Destroy();
        }

        /// <summary>
        /// A snapshot, so callers may destroy entities while looping over it.
        /// </summary>
        public Entity[] GetEntities() {
            if (_entitiesCache == null) {
                _entitiesCache = new Entity[_entities.Count];
                _entities.CopyTo(_entitiesCache);
            }

            return _entitiesCache;
        }

        public Group GetGroup(IMatcher matcher) {
            Group group;
            if (!_groups.TryGetValue(matcher, out group)) {
                group = new Group(matcher);
                foreach (var entity in _entities) {
                    group.HandleEntitySilently(entity);
                }

                _groups.Add(matcher, group);
                foreach (var index in matcher.indices) {
                    if (_groupsForIndex[index] == null) {
                        _groupsForIndex[index] = new List<Group>();
                    }

                    _groupsForIndex[index].Add(group);
                }
            }

            return group;
        }

        /// <summary>
        /// Forgets every group together with its event handlers.
        /// </summary>
        public void ClearGroups() {
            foreach (var group in _groups.Values) {
                group.RemoveAllEventHandlers();
            }

            _groups.Clear();
            Array.Clear(_groupsForIndex, 0, _groupsForIndex.Length);
        }

        /// <summary>
        /// Components are not pooled here, so there is nothing to clear.
        /// </summary>
        public void ClearComponentPools() {
        }

        public void Reset() {
            foreach (var entity in GetEntities()) {
                if (_entities.Contains(entity)) {
                    DestroyEntity(entity);
                }
            }

            _creationIndex = _startCreationIndex;
        }

        void updateGroupsComponentAddedOrRemoved(Entity entity, int index, IComponent component) {
            var groups = _groupsForIndex[index];
            if (groups != null) {
                // A copy, since a handler may create groups while this runs.
                foreach (var group in groups.ToArray()) {
                    group.HandleEntity(entity, index, component);
                }
            }
        }

        void updateGroupsComponentReplaced(Entity entity, int index, IComponent previousComponent, IComponent newComponent) {
            var groups = _groupsForIndex[index];
            if (groups != null) {
                foreach (var group in groups.ToArray()) {
                    group.UpdateEntity(entity, index, previousComponent, newComponent);
                }
            }
        }

        public override string ToString() {
            return _metaData.poolName;
        }
    }
}
