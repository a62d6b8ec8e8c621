/*
 * System contract with a parameterless Execute step.
 */
namespace Entitas {
    public interface IExecuteSystem : ISystem {
        void Execute();
    }
}
