/*
 * System contract with an Initialize step.
 */
namespace Entitas {
    public interface IInitializeSystem : ISystem {
        void Initialize();
    }
}
