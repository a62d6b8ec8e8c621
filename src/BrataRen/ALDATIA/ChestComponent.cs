/*
 * Single-entity tag for the enemy carrying the chest, set through CarriesChest.
 */
using Entitas;
using Entitas.CodeGenerator;

namespace BrataRen.ALDATIA {
    [CustomPrefix("carries")]
    [SingleEntity]
    [Game]
    public class ChestComponent : IComponent { }
}
