/*
 * Single-entity game component holding the GameStatus value that systems react to.
 */
using Entitas;
using Entitas.CodeGenerator;

namespace BrataRen.ALDATIA
{
    [Game]
    [SingleEntity]
    public class GameStatusComponent : IComponent
    {
        public GameStatus value;
    }

}
