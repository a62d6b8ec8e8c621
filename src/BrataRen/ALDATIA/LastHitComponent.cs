/*
 * Single-entity game component holding the remaining last-hit time in seconds.
 */
using Entitas;
using Entitas.CodeGenerator;

namespace BrataRen.ALDATIA
{
    [Game][SingleEntity]
    public class LastHitComponent : IComponent {
        public float time;
    }
}
