using Entitas;
using Entitas.CodeGenerator;

namespace BrataRen.ALDATIA {
    /// <summary>
    /// Wave index in which an enemy spawned, copied from the stage.
    /// </summary>
    [Game]
    public class WaveComponent : IComponent {
        public int value;
    }
}
