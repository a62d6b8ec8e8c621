/*
 * Marks an enemy for poison, carrying the damage PoisonHeroSystem applies.
 */
using Entitas;
using UnityEngine;

namespace BrataRen.ALDATIA
{
    [Game]
    public class PoisonHeroComponent : IComponent
    {
        public int Damage;
    }
}
