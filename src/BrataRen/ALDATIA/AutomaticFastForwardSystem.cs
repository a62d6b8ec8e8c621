/*
 * Speeds up the balls once an attack has lasted long enough. A tick counter and a one-shot flag
 * reset while enemies advance; during PLAYER_ATTACKING the counter rises by one per Execute.
 */
using Entitas;
using UnityEngine;

namespace BrataRen.ALDATIA {
    public class AutomaticFastForwardSystem : ISetPool, IExecuteSystem {
        Pool pool;

        int tick;
        bool addedFastForward;
        
        public void SetPool(Pool pool) {
            this.pool = pool;
        }

        public void Execute() {
            if (pool.gameStatus.value == GameStatus.ENEMIES_ADVANCING) {
                tick = 0;
                addedFastForward = false;
            } else if (pool.gameStatus.value == GameStatus.PLAYER_ATTACKING) {
                tick++;

                // The start time constant is scaled by 60 ticks, so a constant of 3 applies the
                // multiplier on the 180th Execute of the attack; addedFastForward limits it to
                // once per attack.
                if (tick >= Constants.AUTOMATIC_FASTFORWARD_START_TIME * 60 && !addedFastForward) {
                    addedFastForward = true;
                    var ballEntities = pool.GetEntities(Matcher.AnyOf(GameMatcher.Unit, GameMatcher.HeroUnit));
                    foreach (var entity in ballEntities) {
                        ((ViewController) entity.view.controller).rigidbody.velocity *= Constants.AUTOMATIC_FASTFORWARD_VELOCITY_MULTIPLIER;
                    }
                }
            }
        }
    }
}
