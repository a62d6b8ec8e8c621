/*
 * A byte-backed choice of group event: entity added, removed, or either.
 */
namespace Entitas {
    public enum GroupEventType : byte {
        OnEntityAdded,
        OnEntityRemoved,
        OnEntityAddedOrRemoved
    }
}
