using Entitas;
using Entitas.CodeGenerator;

namespace BrataRen.ALDATIA {
    /// <summary>
    /// An enemy's visual key and type, passed to EnemyViewController.SetVisual by
    /// EnemyVisualSystem.
    /// </summary>
    [Game]
    public class EnemyVisualComponent : IComponent {
        public string key;
        public string type;
    }
}
