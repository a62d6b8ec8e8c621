// Stands in for the Entitas core: the pool helpers the scripts call as extension methods.
namespace Entitas {
    public static class PoolExtension {
        public static Entity[] GetEntities(this Pool pool, IMatcher matcher) {
            return pool.GetGroup(matcher).GetEntities();
        }

        /// <summary>
        /// Hands the pool to the system at once, then wraps a reactive system so it starts
        /// collecting now.
        /// </summary>
        public static ISystem CreateSystem(this Pool pool, ISystem system) {
            var setPool = system as ISetPool;
            if (setPool != null) {
                setPool.SetPool(pool);
            }

            var reactive = system as IReactiveSystem;
            if (reactive != null) {
                return new ReactiveSystem(pool, reactive);
            }

            var multiReactive = system as IMultiReactiveSystem;
            if (multiReactive != null) {
                return new ReactiveSystem(pool, multiReactive);
            }

            return system;
        }
    }
}
