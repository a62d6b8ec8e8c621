/*
 * Single-entity game component holding the frontline hero unit data chosen for this attack.
 */
using Entitas;
using Entitas.CodeGenerator;

namespace BrataRen.ALDATIA {
    [Game]
    [SingleEntity]
    public class FrontlineHeroUnit : IComponent {
        public HeroUnitData value;
    }
}
