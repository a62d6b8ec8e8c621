/*
 * Drops the balls collected when BringDownBalls is added. Each entity with a View that is a Unit
 * or HeroUnit gets a trigger collider, zero velocity and a downward push of 1000, and is marked
 * dead. Balls whose collider was solid also get a pooled destroy particle at double scale,
 * returned to the pool after twice its duration.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGenerator;
using UnityEngine;

namespace BrataRen.ALDATIA {
    public class BringDownBallsSystem : IReactiveSystem, IEnsureComponents {
        public TriggerOnEvent trigger { get { return GameMatcher.BringDownBalls.OnEntityAdded(); } }
        /// <summary>
        /// Collected entities lacking a View, or lacking both ball components, are skipped before
        /// Execute.
        /// </summary>
        public IMatcher ensureComponents { get { return Matcher.AllOf(GameMatcher.View).AnyOf(GameMatcher.HeroUnit, GameMatcher.Unit); } }

        public void Execute(List<Entity> entities) {
            var wasSolid = false;
            foreach (var entity in entities) {
                if (entity.view.controller.gameObject.transform.position.y < -9) {
                    entity.isDead = true;
                }
                var controller = (ViewController)entity.view.controller;
                // Read before the collider switches to a trigger; a ball that was already a
                // trigger counts as not solid and gets no particle.
                wasSolid = !controller.collider.isTrigger;
                controller.collider.isTrigger = true;
                entity.view.controller.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                entity.view.controller.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -1) * 1000);
                entity.isDead = true;
                if (wasSolid) {
                    var unitFallParticle = ObjectPool.GetInstance().GetObject("destroy_unit_particle");
                    // Both the root and its first child are doubled, so the child effect scales
                    // along with it.
                    unitFallParticle.transform.localScale = Vector3.one * 2; 					unitFallParticle.transform.GetChild(0).localScale = Vector3.one * 2;
                    unitFallParticle.transform.position = entity.view.controller.position;
                    unitFallParticle.SetActive(true);
                    var destroyUnitDuration = unitFallParticle.GetComponent<ParticleSystem>().main.duration;
                    
                    Util.DelayedCall(destroyUnitDuration * 2, () => {
                        ObjectPool.GetInstance().ReturnObject(unitFallParticle);
                    });
                }
            }
        }
    }
}
