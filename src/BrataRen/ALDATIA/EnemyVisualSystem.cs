/*
 * Applies each enemy's visual key and type to its EnemyViewController; whichever of View, Enemy
 * and EnemyVisual arrives last triggers it, so an entity that gets its view after creation still
 * gets its look.
 */
using System.Collections.Generic;
using Entitas;

namespace BrataRen.ALDATIA {
    public class EnemyVisualSystem : IReactiveSystem {
        public TriggerOnEvent trigger { 
            get {
                return Matcher.AllOf(GameMatcher.View, GameMatcher.Enemy, GameMatcher.EnemyVisual).OnEntityAdded();
            }
        }

        public void Execute(List<Entity> entities) {
            foreach (var entity in entities) {
                entity.view.controller.gameObject.GetComponent<EnemyViewController>().SetVisual(entity.enemyVisual.key, entity.enemyVisual.type);
            }
        }
    }
}
