/*
 * Game component storing a hero unit's data on its spawned entity.
 */
using Entitas;

namespace BrataRen.ALDATIA {
    [Game]
    public class HeroUnitComponent : IComponent {
        public HeroUnitData data;
    }
}
