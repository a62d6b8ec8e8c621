/*
 * An enemy's health bar color, applied by EnemyHealthBarColorSystem once its view exists.
 */
using Entitas;
using Entitas.CodeGenerator;
using UnityEngine;

namespace BrataRen.ALDATIA {
    [Game]
    public class EnemyHealthBarColorComponent : IComponent {
        public Color value;
    }
}
