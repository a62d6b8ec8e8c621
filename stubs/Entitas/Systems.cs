// Stands in for the Entitas core: an ordered list of systems run together; a Feature is one made with a name.
using System.Collections.Generic;

namespace Entitas {
    public class Systems : IInitializeSystem, IExecuteSystem, ICleanupSystem, ITearDownSystem {
        readonly List<IInitializeSystem> _initializeSystems = new List<IInitializeSystem>();
        readonly List<IExecuteSystem> _executeSystems = new List<IExecuteSystem>();
        readonly List<ICleanupSystem> _cleanupSystems = new List<ICleanupSystem>();
        readonly List<ITearDownSystem> _tearDownSystems = new List<ITearDownSystem>();

        /// <summary>
        /// A ReactiveSystem is executed itself; initialize, cleanup and tear-down go to the system
        /// it wraps.
        /// </summary>
        public Systems Add(ISystem system) {
            var reactive = system as ReactiveSystem;
            var inner = reactive != null ? reactive.subsystem : system;

            var initialize = inner as IInitializeSystem;
            if (initialize != null) {
                _initializeSystems.Add(initialize);
            }

            var execute = system as IExecuteSystem;
            if (execute != null) {
                _executeSystems.Add(execute);
            }

            var cleanup = inner as ICleanupSystem;
            if (cleanup != null) {
                _cleanupSystems.Add(cleanup);
            }

            var tearDown = inner as ITearDownSystem;
            if (tearDown != null) {
                _tearDownSystems.Add(tearDown);
            }

            return this;
        }

        public void Initialize() {
            foreach (var system in _initializeSystems) {
                system.Initialize();
            }
        }

        public void Execute() {
            foreach (var system in _executeSystems) {
                system.Execute();
            }
        }

        public void Cleanup() {
            foreach (var system in _cleanupSystems) {
                system.Cleanup();
            }
        }

        public void TearDown() {
            foreach (var system in _tearDownSystems) {
                system.TearDown();
            }
        }

        /// <summary>
        /// Empties what every reactive system has collected, nested Systems included.
        /// </summary>
        public void ClearReactiveSystems() {
            foreach (var system in _executeSystems) {
                var reactive = system as ReactiveSystem;
                if (reactive != null) {
                    reactive.Clear();
                }

                var nested = system as Systems;
                if (nested != null) {
                    nested.ClearReactiveSystems();
                }
            }
        }
    }

    public class Feature : Systems {
        /// <summary>
        /// The name is dropped in this stub; with Entitas visual debugging a Feature shows its
        /// systems under this name in the Unity editor.
        /// </summary>
        public Feature(string name) {
        }
    }
}
