/*
 * Flag component without fields, on a single game entity, using the enable prefix.
 */
using Entitas;
using Entitas.CodeGenerator;

namespace BrataRen.ALDATIA {
    [Game]
    [SingleEntity]
    [CustomPrefix("enable")]
    public class FastForwardComponent : IComponent {
    }
}
