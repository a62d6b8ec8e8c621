/*
 * A reactive system that supplies its own EntityCollector.
 */
namespace Entitas {
    public interface IEntityCollectorSystem : IReactiveExecuteSystem, ISystem {
        EntityCollector entityCollector { get; }
    }
}
