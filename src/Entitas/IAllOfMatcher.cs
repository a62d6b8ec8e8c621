/*
 * An all-of matcher chains into any-of or none-of matchers, by component indices or by nested
 * matchers.
 */
namespace Entitas {
    public interface IAllOfMatcher : IMatcher, ICompoundMatcher {
        IAnyOfMatcher AnyOf(params int[] indices);
        IAnyOfMatcher AnyOf(params IMatcher[] matchers);
        INoneOfMatcher NoneOf(params int[] indices);
        INoneOfMatcher NoneOf(params IMatcher[] matchers);
    }
}
