/*
 * Every frame, adds the elapsed time to a timer and, at most once per 0.1 s, updates the shared
 * last-hit countdown. During PLAYER_ATTACKING the countdown drops by the accumulated time until it
 * reaches zero, and then the UI shows the end-attack control. WAITING_INPUT refills the countdown
 * to LAST_HIT_TIME and hides the control.
 */
using Entitas;
using UnityEngine;
using BrataRen.Framework.SceneAttach;

namespace BrataRen.ALDATIA
{
    public class LastHitSystem : ISetPool, IExecuteSystem {
        #region Member variables
        private Pool pool;
        private float timer;
        private bool showEndAttack;
        #endregion

        #region ISetPool implementation
        public void SetPool (Pool pool) {
            this.pool = pool;
        }
        #endregion

        #region IExecuteSystem implementation
        public void Execute () {
            timer += Time.deltaTime;
            // Time keeps accumulating across skipped frames, so the whole span is subtracted at
            // once, for example 0.12 s.
            if (timer < 0.1f) {
                return;
            }


            if (pool.gameStatus.value == GameStatus.PLAYER_ATTACKING) {
                if (pool.lastHit.time <= 0) {
                    showEndAttack = true;
                } else {
                    showEndAttack = false;
                    pool.lastHit.time -= timer;
                }
            } else if (pool.gameStatus.value == GameStatus.WAITING_INPUT) {
                pool.lastHit.time = Constants.LAST_HIT_TIME;
                showEndAttack = false;
            }

            timer = 0f;

            // Sent on every update, so in other statuses the UI gets the last value again.
            UiUtils.UpdateEndAttackStatus(showEndAttack);
        }
        #endregion
    }
}
