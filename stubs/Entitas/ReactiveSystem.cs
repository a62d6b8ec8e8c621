// Stands in for the Entitas core: runs a reactive system on the entities collected since its last run.
using System.Collections.Generic;

namespace Entitas {
    public class ReactiveSystem : IExecuteSystem {
        readonly IReactiveExecuteSystem _subsystem;
        readonly EntityCollector _collector;
        readonly IMatcher _ensureComponents;

        public ReactiveSystem(Pool pool, IReactiveSystem subSystem)
            : this(subSystem, createCollector(pool, new[] { subSystem.trigger })) {
        }

        public ReactiveSystem(Pool pool, IMultiReactiveSystem subSystem)
            : this(subSystem, createCollector(pool, subSystem.triggers)) {
        }

        ReactiveSystem(IReactiveExecuteSystem subSystem, EntityCollector collector) {
            _subsystem = subSystem;
            _collector = collector;
            var ensure = subSystem as IEnsureComponents;
            if (ensure != null) {
                _ensureComponents = ensure.ensureComponents;
            }
        }

        public IReactiveExecuteSystem subsystem { get { return _subsystem; } }

        /// <summary>
        /// Filters what was collected, empties the collected set and only then runs the subsystem,
        /// so changes it makes itself are collected for the next run.
        /// </summary>
        public void Execute() {
            if (_collector.collectedEntities.Count == 0) {
                return;
            }

            var entities = new List<Entity>();
            foreach (var entity in _collector.collectedEntities) {
                if (_ensureComponents == null || _ensureComponents.Matches(entity)) {
                    entities.Add(entity);
                }
            }

            _collector.ClearCollectedEntities();
            if (entities.Count != 0) {
                _subsystem.Execute(entities);
            }
        }

        public void Clear() {
            _collector.ClearCollectedEntities();
        }

        static EntityCollector createCollector(Pool pool, TriggerOnEvent[] triggers) {
            var groups = new Group[triggers.Length];
            var eventTypes = new GroupEventType[triggers.Length];
            for (int i = 0; i < triggers.Length; i++) {
                groups[i] = pool.GetGroup(triggers[i].trigger);
                eventTypes[i] = triggers[i].eventType;
            }

            return new EntityCollector(groups, eventTypes);
        }
    }
}
