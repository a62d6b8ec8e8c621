/*
 * On each GameStatus addition, checks that the commander exists, has health above zero and the
 * status is WAITING_INPUT. If so, it passes the id of every Tutorial entity to the tutorial
 * controller as a trigger. The Tutorial entities are not removed here, so their ids are sent again
 * at each later WAITING_INPUT.
 */
using System.Collections.Generic;
using Entitas;
using BrataRen.Framework.SceneAttach;
using UnityEngine;

namespace BrataRen.ALDATIA {
    public class TutorialSystem : ISetPool, IReactiveSystem, IReactiveExecuteSystem {
		#region Member variables
		private Pool pool;

        public TriggerOnEvent trigger { get { return GameMatcher.GameStatus.OnEntityAdded(); } }
        #endregion

        #region IReactiveExecuteSystem implementation
        public void Execute (List<Entity> entities) {
            if (pool.commanderEntity != null && pool.commanderEntity.health.value > 0 && pool.gameStatus.value == GameStatus.WAITING_INPUT) {
                var triggerEntities = pool.GetEntities(GameMatcher.Tutorial);
                foreach (var e in triggerEntities) {
                    TutorialController.context.AddTrigger (e.tutorial.id);
                }
            }
         }
        #endregion

        #region ISetPool implementation
        public void SetPool (Pool pool) {
            this.pool = pool;
        }
        #endregion
    }
}
