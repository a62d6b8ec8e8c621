// Stands in for the Entitas core: the common base of every system interface.
namespace Entitas {
    public interface ISystem {
    }
}
