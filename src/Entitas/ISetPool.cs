/*
 * Receives a single Pool through SetPool.
 */
namespace Entitas {
    public interface ISetPool {
        void SetPool(Pool pool);
    }
}
