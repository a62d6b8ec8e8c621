/*
 * Shows the attack status container while the game status is PLAYER_ATTACKING and hides it for any
 * other status, reacting each time a GameStatus component is added.
 */
using System.Collections.Generic;
using Entitas;

namespace BrataRen.ALDATIA {
    public class AttackCheckSystem : ISetPool, IReactiveSystem {
        Pool pool;

        public TriggerOnEvent trigger { get { return GameMatcher.GameStatus.OnEntityAdded(); } }

        public void SetPool(Pool pool) {
            this.pool = pool;
        }
        
        public void Execute(List<Entity> entities) {
            // The status is read from the pool, not the entity, so every collected entity leads to
            // the same open or close call.
            foreach (var entity in entities) {
                if (pool.gameStatus.value == GameStatus.PLAYER_ATTACKING) {
                    UiUtils.OpenAttackContainerStatus();
                } else {
                    UiUtils.CloseAttackContainerStatus();
                }
            }
        }
    }
}
