/*
 * When an Enemy component is removed and no enemies remain, every Unit or HeroUnit ball is dropped
 * out of play. Its collider becomes a trigger, it is pushed downward and marked dead, and a pooled
 * particle effect plays at its position if its collider had been solid. The mage animation is
 * closed afterwards.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace BrataRen.ALDATIA {
    public class AutomaticEndAttackSystem : ISetPool, IReactiveSystem {
        Pool pool;
        
        public void SetPool(Pool pool) {
            this.pool = pool;
        }

        public void Execute(List<Entity> entities) {
            // The check covers the whole Enemy group, so removals that leave any enemy behind do
            // nothing.
            if (pool.GetGroup(GameMatcher.Enemy).GetEntities().Length == 0) {
                var wasSolid = false;
                foreach (var entity in pool.GetGroup(Matcher.AnyOf(GameMatcher.Unit, GameMatcher.HeroUnit)).GetEntities()){
                    var controller = (ViewController)entity.view.controller;
                    // The solid state must be read before the collider becomes a trigger; read
                    // afterwards, no ball would count as solid and no particle would play.
                    wasSolid = !controller.collider.isTrigger;
                    controller.collider.isTrigger = true;
                    // Zeroing velocity first makes the downward force of 1000 act the same on
                    // every ball, whatever its current motion.
                    entity.view.controller.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                    entity.view.controller.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -1) * 1000);
                    entity.isDead = true;
                    if (wasSolid) {
                        var unitFallParticle = ObjectPool.GetInstance().GetObject("destroy_unit_particle");
                        unitFallParticle.transform.localScale = Vector3.one * 2; 						unitFallParticle.transform.GetChild(0).localScale = Vector3.one * 2;
                        unitFallParticle.transform.position = entity.view.controller.position;
                        unitFallParticle.SetActive(true);
                        var destroyUnitDuration = unitFallParticle.GetComponent<ParticleSystem>().main.duration;
                        
                        // The particle goes back to the pool after twice its main duration.
                        Util.DelayedCall(destroyUnitDuration * 2, () => {
                            ObjectPool.GetInstance().ReturnObject(unitFallParticle);
                        });
                    }
                }
                
                UiUtils.CloseMageAnimation();
            }
        }

        public TriggerOnEvent trigger {
            get { return GameMatcher.Enemy.OnEntityRemoved(); }
        }
    }
}
