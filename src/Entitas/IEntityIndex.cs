/*
 * An entity index that can be activated and deactivated.
 */
namespace Entitas {
    public interface IEntityIndex {
        void Activate();
        void Deactivate();
    }
}
