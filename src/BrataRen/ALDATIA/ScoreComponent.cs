/*
 * Entitas component holding a Game-context entity's integer score.
 */
using Entitas;
using Entitas.CodeGenerator;

namespace BrataRen.ALDATIA {
    [Game]
    public class ScoreComponent : IComponent {

        public int score;
    }

}
