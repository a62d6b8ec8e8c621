/*
 * Entitas single-entity game component holding one hero unit's data.
 */
using Entitas;
using Entitas.CodeGenerator;
using UnityEngine;

namespace BrataRen.ALDATIA
{
    [Game]
    [SingleEntity]
    public class BacksideHeroUnit : IComponent
    {
        public HeroUnitData value;
    }
}
