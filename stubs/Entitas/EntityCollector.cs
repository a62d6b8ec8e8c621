// Stands in for the Entitas core: gathers, as a set, the entities that groups report as added or removed.
using System.Collections.Generic;

namespace Entitas {
    public class EntityCollector {
        readonly HashSet<Entity> _collectedEntities = new HashSet<Entity>();

        /// <summary>
        /// Collects from the moment it is made; groups[i] is watched for eventTypes[i].
        /// </summary>
        public EntityCollector(Group[] groups, GroupEventType[] eventTypes) {
            for (int i = 0; i < groups.Length; i++) {
                if (eventTypes[i] != GroupEventType.OnEntityRemoved) {
                    groups[i].OnEntityAdded += addEntity;
                }

                if (eventTypes[i] != GroupEventType.OnEntityAdded) {
                    groups[i].OnEntityRemoved += addEntity;
                }
            }
        }

        public HashSet<Entity> collectedEntities { get { return _collectedEntities; } }

        public void ClearCollectedEntities() {
            _collectedEntities.Clear();
        }

        void addEntity(Group group, Entity entity, int index, IComponent component) {
            _collectedEntities.Add(entity);
        }
    }
}
