using Entitas;
using Entitas.CodeGenerator;

namespace BrataRen.ALDATIA {
    /// <summary>
    /// Game-wide single-entity component storing one integer value.
    /// </summary>
    [SingleEntity]
    [Game]
    public class HitWaveComponent : IComponent {
        public int value;
    }
}
