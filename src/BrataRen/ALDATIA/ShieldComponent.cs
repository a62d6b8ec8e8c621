using Entitas;
using Entitas.CodeGenerator;

namespace BrataRen.ALDATIA {
    /// <summary>
    /// Tag set on enemies that rolled a shield when created.
    /// </summary>
    [Game]
    public class ShieldComponent : IComponent { }
}
