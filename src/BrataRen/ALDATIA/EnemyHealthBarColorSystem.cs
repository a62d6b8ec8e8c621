/*
 * Pushes each enemy's health bar color into its EnemyViewController; whichever of View, Enemy and
 * EnemyHealthBarColor arrives last triggers it, so the color set at creation reaches the view.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace BrataRen.ALDATIA {
    public class EnemyHealthBarColorSystem : IReactiveSystem {
        public TriggerOnEvent trigger { get {
            return Matcher.AllOf(GameMatcher.View, GameMatcher.Enemy, GameMatcher.EnemyHealthBarColor).OnEntityAdded();
        }}

        public void Execute(List<Entity> entities) {
            foreach (var entity in entities) {
                entity.view.controller.gameObject.GetComponent<EnemyViewController>().SetHealthBarColor(entity.enemyHealthBarColor.value);
            }
        }
    }
}
