/*
 * A matcher exposing its separate all-of, any-of and none-of index arrays.
 */
namespace Entitas {
    public interface ICompoundMatcher : IMatcher {
        int[] allOfIndices { get; }
        int[] anyOfIndices { get; }
        int[] noneOfIndices { get; }
    }
}
