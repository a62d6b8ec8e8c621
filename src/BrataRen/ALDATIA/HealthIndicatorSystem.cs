/*
 * Each frame, refreshes every viewed enemy's health bar and number from its current health against
 * the maximum in its enemy data.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace BrataRen.ALDATIA
{
    public class HealthIndicatorSystem : IExecuteSystem, ISetPool
    {
        Group group;

        readonly Dictionary<Range, Color> healthColorMap = new Dictionary<Range, Color>()
        {
                { new Range(0, 5), Color.yellow},
                { new Range(6, 15), Color.red},
                { new Range(16, 30), Color.blue},
                { new Range(31, 50), Color.green}
        };

        public void SetPool(Pool pool)
        {
            group = pool.GetGroup(Matcher
                .AllOf(GameMatcher.Health, GameMatcher.Enemy, GameMatcher.View));
        }

        public void Execute()
        {
            Entity[] enemies = group.GetEntities();

            foreach (Entity enemy in enemies)
            {
                HealthComponent health = enemy.health;
                EnemyComponent enemyComponent = enemy.enemy;
                ViewComponent view = enemy.view;

                // Fraction of maximum health, e.g. 12 of 40 gives 0.3; the float casts avoid
                // integer division, which would give 0.
                float fill = (float)health.value / (float)enemyComponent.data.health;
         
                // Requires an EnemyViewController view; any other controller type casts to null.
                EnemyViewController controller = view.controller as EnemyViewController;
                controller.healthBarFill.fill = fill;
                controller.healthText.text = health.value.ToString();
            }
        }
    }
}
