/*
 * A reactive system triggered by an array of TriggerOnEvent values.
 */
namespace Entitas {
    public interface IMultiReactiveSystem : IReactiveExecuteSystem, ISystem {
        TriggerOnEvent[] triggers { get; }
    }
}
