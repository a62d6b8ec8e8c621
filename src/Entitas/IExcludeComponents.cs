/*
 * Supplies a matcher through its excludeComponents property.
 */
namespace Entitas {
    public interface IExcludeComponents {
        IMatcher excludeComponents { get; }
    }
}
