/*
 * Decides whether the power-up buttons should be highlighted. It rescans the grid when a
 * GameStatus of WAITING_INPUT is added, or for entities without GameStatus from the Health-removed
 * trigger. It looks for any occupied node whose bottom row index falls in the last three rows and
 * sends the result to the UI. When that holds, it may also queue a tutorial reminder: meteor for
 * stages 5 to 9 and lightning from stage 10 on, each gated by an enemy count.
 */
using System.Linq;
using Entitas;
using BrataRen.Framework.SceneAttach;
using UnityEngine;

namespace BrataRen.ALDATIA {
    public class HighlightPowerUpSystem : ISetPool, IMultiReactiveSystem, IReactiveExecuteSystem {
		#region Member variables
		private Pool pool;
        /// <summary>
        /// Reset at the start of each scan and read only within it.
        /// </summary>
        private bool highlightPowerUps;
        #endregion

        #region ISetPool implementation
        public void SetPool (Pool pool) {
            this.pool = pool;
        }
        #endregion

        #region IReactiveExecuteSystem implementation
        public void Execute (System.Collections.Generic.List<Entity> entities) {
            foreach (var e in entities) {
                if (e.hasGameStatus && e.gameStatus.value.Equals(GameStatus.WAITING_INPUT)) {
                    CheckBottomIndexY();
                } else if (!e.hasGameStatus) {
                    CheckBottomIndexY();
                }
            }
        }
        #endregion

        #region Additional logics
        private void CheckBottomIndexY () {
            highlightPowerUps = false;
            var grid = pool.grid;
            for (var r = grid.size.height - 1; r >= 0 ; r--) {
                for (var c = 0; c < grid.size.width; c++) {
                    var node = grid.nodes[c, r];
                    if (node == null) {
                        continue;
                    }

                    if (!highlightPowerUps) {
                        // With height 10 the threshold is 10 - 1 - 3 = 6, so a bottom index of 7,
                        // 8 or 9 sets the flag; once it is true, later nodes are not evaluated.
                        highlightPowerUps = GridUtils.GetBottomIndexY (node) > grid.size.height - 1 - 3;
                    }
                }
            }

            if (highlightPowerUps) {
                //After stage 5, show tutorial about Meteor Strike
                if (StageUtils.GetStage() >= 5 && StageUtils.GetStage() < 10) {
                    // Counts only enemies that already reach those last three rows.
                    var nearGoalEnemyList = pool.GetEntities(GameMatcher.Enemy).Where(e => GridUtils.GetBottomIndexY(e) > grid.size.height - 1 - 3).ToArray();
                    if (nearGoalEnemyList.Length >= Constants.MIN_ENEMY_COUNT_FOR_METEOR_REMINDER) {
                        TutorialController.context.AddTrigger ("meteor_barrage_reminder");
                    }
                } else if (StageUtils.GetStage() >= 10) {
                    var enemyList = pool.GetEntities(GameMatcher.Enemy);
                    // From stage 10 on, the total enemy count decides, not their rows.
                    if (enemyList.Length >= Constants.MIN_ENEMY_COUNT_FOR_LIGHTNING_REMINDER) {
                        TutorialController.context.AddTrigger ("lightning_strike_reminder");
                    }
                }
            }

            // Called on every scan, so the highlight also turns off once no node is near the
            // bottom.
            UiUtils.UpdatePowerUpHighlightStatus (highlightPowerUps);
        }
        #endregion

        #region IMultiReactiveSystem implementation
        public TriggerOnEvent[] triggers {
            get {
                // A new array is built on each access of the property.
                return new TriggerOnEvent[]{ GameMatcher.GameStatus.OnEntityAdded(), GameMatcher.Health.OnEntityRemoved() };
            }
        }
        #endregion
    }
}
