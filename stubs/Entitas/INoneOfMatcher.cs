// Stands in for the Entitas core: the end of a matcher chain (AllOf/AnyOf, then NoneOf).
namespace Entitas {
    public interface INoneOfMatcher : ICompoundMatcher {
    }
}
