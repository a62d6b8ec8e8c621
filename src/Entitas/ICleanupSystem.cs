/*
 * System contract exposing a Cleanup step.
 */
namespace Entitas {
    public interface ICleanupSystem : ISystem {
        void Cleanup();
    }
}
