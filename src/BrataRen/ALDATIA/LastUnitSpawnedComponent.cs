/*
 * Single-entity flag component without fields, for the game context.
 */
using Entitas;
using Entitas.CodeGenerator;

namespace BrataRen.ALDATIA {
    [Game]
    [SingleEntity]
    public class LastUnitSpawnedComponent : IComponent {
    }
}
