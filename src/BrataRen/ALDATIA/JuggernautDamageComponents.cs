/*
 * Pool-wide remaining juggernaut damage budget, and a flag marking entities touched by the
 * juggernaut.
 */
using Entitas;
using Entitas.CodeGenerator;
using UnityEngine;

namespace BrataRen.ALDATIA
{
    [Game]
    [SingleEntity]
    public class JuggernautRemainingDamageComponent : IComponent
    {
        public int value;
    }

    [Game]
    public class JuggernautTouchedComponent : IComponent { }
}
