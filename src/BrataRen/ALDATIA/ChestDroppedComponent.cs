/*
 * Single-entity flag; adding it makes ChestSystem play the chest reward.
 */
using Entitas;
using Entitas.CodeGenerator;

namespace BrataRen.ALDATIA {
    [Game]
    [SingleEntity]
    public class ChestDroppedComponent : IComponent { }
}
