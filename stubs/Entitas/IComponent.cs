// Stands in for the Entitas core: the marker every component class implements.
namespace Entitas {
    public interface IComponent {
    }
}
