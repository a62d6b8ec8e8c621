/*
 * Pool-wide ninja hit count, plus a per-entity damage amount consumed by NinjaDamageSystem.
 */
using Entitas;
using Entitas.CodeGenerator;
using UnityEngine;

namespace BrataRen.ALDATIA
{
    [Game]
    [SingleEntity]
    public class NinjaHeroComponent : IComponent
    {
        public int hitCount;
    }

    [Game]
    public class NinjaDamageComponent : IComponent
    {
        public int value;
    }
}
