/*
 * Receives the Pools collection through SetPools.
 */
namespace Entitas {
    public interface ISetPools {
        void SetPools(Pools pools);
    }
}
