/*
 * Starts a new spawn phase: whenever a GameStatus is added while the pool holds no enemies and
 * waits for input, the status moves to ENEMIES_SPAWNING.
 */
using Entitas;
using UnityEngine;

namespace BrataRen.ALDATIA {
    public class CheckFallSystem : ISetPool, IReactiveSystem{
        
        private Pool pool;
        
        public void SetPool(Pool pool) {
            this.pool = pool;

        }

        public TriggerOnEvent trigger { get { return GameMatcher.GameStatus.OnEntityAdded(); } }

        public void Execute(System.Collections.Generic.List<Entity> entities) {
            foreach (var entity in entities) {
                // Both conditions are needed; with enemies still on the board the game keeps
                // waiting for input.
                if ( pool.GetGroup(GameMatcher.Enemy).count == 0 && pool.gameStatus.value.Equals(GameStatus.WAITING_INPUT) ) {
                    pool.ReplaceGameStatus(GameStatus.ENEMIES_SPAWNING);
                }
            }
        }
        
        
    }
}
