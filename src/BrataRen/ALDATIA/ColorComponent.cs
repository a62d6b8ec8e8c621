/*
 * Game component holding a Color, matched by EnemyColorSystem together with View and Enemy.
 */
using Entitas;
using Entitas.CodeGenerator;
using UnityEngine;

namespace BrataRen.ALDATIA {
    [Game]
    public class ColorComponent : IComponent {
        public Color value;
    }
}
