/*
 * Ends the player's attack when the last Unit or HeroUnit is removed: input stops throwing and
 * allows swiping again, the status becomes PLAYER_ATTACK_OVER, and the first such end raises a
 * tutorial trigger.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace BrataRen.ALDATIA {
    public class BallsTurnedSystem : ISetPool, IReactiveSystem {
        Pool pool;
        
        /// <summary>
        /// Lives as long as the system instance, so first_attack_over fires at most once for its
        /// lifetime.
        /// </summary>
        bool didFirstAttackFinish;
        
        public void SetPool(Pool pool) {
            this.pool = pool;
        }

        public void Execute(List<Entity> entities) {
            foreach (var entity in entities) {
                // The whole ball group is checked, so removals that leave balls behind do nothing.
                if (pool.GetGroup(Matcher.AnyOf(GameMatcher.Unit, GameMatcher.HeroUnit)).GetEntities().Length == 0) {
                    GameObject.FindWithTag("Controller").GetComponent<InputController>().isThrowing = false;
                    GameObject.FindWithTag("Controller").GetComponent<InputController>().swipeable = true;
                    pool.ReplaceGameStatus(GameStatus.PLAYER_ATTACK_OVER);
                    
                    if (!didFirstAttackFinish) {
                        didFirstAttackFinish = true;
                        TutorialController.context.AddTrigger("first_attack_over");
                    }
                }
            }
        }

        public TriggerOnEvent trigger {
            get { return Matcher.AnyOf(GameMatcher.Unit, GameMatcher.HeroUnit).OnEntityRemoved(); }
        }
    }
}
