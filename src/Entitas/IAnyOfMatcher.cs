/*
 * An any-of matcher can chain further only into a none-of matcher.
 */
namespace Entitas {
    public interface IAnyOfMatcher : IMatcher, ICompoundMatcher {
        INoneOfMatcher NoneOf(params int[] indices);
        INoneOfMatcher NoneOf(params IMatcher[] matchers);
    }
}
