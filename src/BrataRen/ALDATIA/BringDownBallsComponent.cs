/*
 * Single-entity game component holding an IntVector2; adding it triggers BringDownBallsSystem.
 */
using Entitas;
using Entitas.CodeGenerator;

namespace BrataRen.ALDATIA {
    [Game]
    [SingleEntity]
    public class BringDownBallsComponent : IComponent {
        public IntVector2 value;
    }
}
