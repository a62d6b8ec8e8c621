/*
 * Single-entity game component storing the attack direction as a vector.
 */
using Entitas;
using Entitas.CodeGenerator;
using UnityEngine;

namespace BrataRen.ALDATIA
{
    [Game]
    [SingleEntity]
    public class GameDataComponent : IComponent
    {
        public Vector3 attackDirection;
    }
}
