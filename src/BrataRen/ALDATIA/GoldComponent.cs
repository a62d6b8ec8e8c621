/*
 * Single-entity meta-context component holding an integer gold amount.
 */
using Entitas;
using Entitas.CodeGenerator;

namespace BrataRen.ALDATIA
{
    [Meta]
    [SingleEntity]
    public class GoldComponent : IComponent
    {
        public int value;
    }
}
