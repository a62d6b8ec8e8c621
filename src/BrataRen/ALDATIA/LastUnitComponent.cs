/*
 * Single-entity flag component marking the final unit spawned in an attack.
 */
using Entitas;
using Entitas.CodeGenerator;

namespace BrataRen.ALDATIA {
    [Game]
    [SingleEntity]
    public class LastUnitComponent : IComponent {
    }
}
