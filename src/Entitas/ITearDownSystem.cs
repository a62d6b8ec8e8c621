/*
 * System contract with a TearDown step.
 */
namespace Entitas {
    public interface ITearDownSystem : ISystem {
        void TearDown();
    }
}
