/*
 * Collects enemies that have View, Enemy and Color together and loops over them each time such an
 * entity gains one of these.
 */
using System.Collections.Generic;
using Entitas;

namespace BrataRen.ALDATIA {
    public class EnemyColorSystem : ISetPool, IReactiveSystem {
        Pool pool;

        public TriggerOnEvent trigger { 
            get { return Matcher.AllOf(GameMatcher.View, GameMatcher.Enemy, GameMatcher.Color).OnEntityAdded(); }
        }

        public void SetPool(Pool pool) {
            // The shared game pool is stored, not the pool passed in.
            this.pool = Pools.sharedInstance.game;
        }

        public void Execute(List<Entity> entities) {
            foreach (var entity in entities) {
            }
        }
    }
}
