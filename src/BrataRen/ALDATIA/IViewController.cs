using UnityEngine;

namespace BrataRen.ALDATIA
{
    /// <summary>
    /// The view of an entity, as ViewComponent holds it.
    /// </summary>
    public interface IViewController
    {
        Vector3 position { get; set; }
        GameObject gameObject { get; }

        void Show(bool animated);
        void Reset();
    }
}
