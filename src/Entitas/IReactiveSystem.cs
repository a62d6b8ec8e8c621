/*
 * A reactive system with a single TriggerOnEvent trigger.
 */
namespace Entitas {
    public interface IReactiveSystem : IReactiveExecuteSystem, ISystem {
        TriggerOnEvent trigger { get; }
    }
}
