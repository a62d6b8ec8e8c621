using Entitas;
using Entitas.CodeGenerator;

namespace BrataRen.ALDATIA {
    /// <summary>
    /// Tag for enemies that fire shots during ENEMIES_ATTACKING.
    /// </summary>
    [Game]
    public class RangedComponent : IComponent { }
}
