/*
 * Flag component marking an enemy as the start of a Stormcaller chain.
 */
using Entitas;
using UnityEngine;

namespace BrataRen.ALDATIA
{
    [Game]
    public class StormcallerHeroComponent : IComponent { }
}
