using Entitas;
using UnityEngine;

namespace BrataRen.ALDATIA
{
    /// <summary>
    /// The view of an entity, as ViewComponent holds it.
    /// </summary>
    public interface IViewController
    {
        Vector3 position { get; set; }
        Vector3 scale { get; set; }
        GameObject gameObject { get; }

        void Link(Entity entity, Pool pool);
        void Show(bool animated);
        void Hide(bool animated);
        void Reset();
    }
}
