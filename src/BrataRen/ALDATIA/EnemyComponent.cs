/*
 * Marks an enemy and holds its EnemyData: health, damage, size, type and prefab.
 */
using Entitas;
using Entitas.CodeGenerator;

namespace BrataRen.ALDATIA {
    [Game]
    public class EnemyComponent : IComponent {
        public EnemyData data;
    }
}
