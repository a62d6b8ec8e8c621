/*
 * Single-entity tag for the commander, whose health ranged enemy shots damage.
 */
using Entitas;
using Entitas.CodeGenerator;

namespace BrataRen.ALDATIA {
    [SingleEntity]
    [Game]
    public class CommanderComponent : IComponent { }
}
