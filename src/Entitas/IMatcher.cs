/*
 * A matcher exposing component indices and testing whether an Entity matches.
 */
namespace Entitas {
    public interface IMatcher {
        int[] indices { get; }
        bool Matches(Entity entity);
    }
}
