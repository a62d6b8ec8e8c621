/*
 * Supplies a matcher through its ensureComponents property.
 */
namespace Entitas {
    public interface IEnsureComponents {
        IMatcher ensureComponents { get; }
    }
}
