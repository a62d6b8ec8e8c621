/*
 * When an entity has View, Enemy and Node together, takes a pooled spawn particle and sizes it by
 * enemy type. After 0.2 s it places the particle 1.8 units below the enemy's view and activates
 * it, and it returns the particle to the pool at twice its duration plus 0.2 s.
 */
using Entitas;
using UnityEngine;
using System.Collections.Generic;
using BrataRen.Framework.SceneAttach;

namespace BrataRen.ALDATIA {
	public class EnemySpawnParticleSystem : IReactiveSystem, IReactiveExecuteSystem {
        #region Member variables
        public Transform _container;
        #endregion

		#region IReactiveSystem implementation
		public TriggerOnEvent trigger { get { return Matcher.AllOf(GameMatcher.View, GameMatcher.Enemy, GameMatcher.Node).OnEntityAdded(); } }
		#endregion
		#region IReactiveExecuteSystem implementation
		public void Execute (List<Entity> entities) {
            foreach (var e in entities) {
                var ps = ObjectPool.GetInstance().GetObject("spawn_enemy_particle");
                if (e.enemy.data.type.Equals("superstrong")) {
                    // Superstrong enemies get scale 3 (2 * 1.5); all others get 1.5.
                    ps.transform.localScale = Vector3.one * 2f * 1.5f;
                } else {
                    ps.transform.localScale = Vector3.one * 1f * 1.5f;
                }
                var dur = ps.GetComponent<ParticleSystem>().main.duration;
				// The location is captured now, so the effect appears where the enemy stood when
				// it was triggered, even if it moves during the delay.
				var location = e.view.controller.position + new Vector3(0, -1.8f, 0);
                Util.DelayedCall (0.2f, () => {
					ps.transform.position = location;
                    ps.SetActive(true);
                });
                // This delay counts from now, not from activation: with a 1 s duration the object
                // returns at 2.2 s, 2 s after it appeared.
                Util.DelayedCall(dur * 2 + 0.2f, () => {
                    ObjectPool.GetInstance().ReturnObject(ps);
                });
            }
		}
		#endregion
	}
}
