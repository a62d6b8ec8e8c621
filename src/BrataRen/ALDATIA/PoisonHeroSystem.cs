/*
 * Runs when the game status turns to enemies advancing while enemies remain. Every enemy marked
 * PoisonHero then takes its stored damage, shows a poison particle parented to its view, and loses
 * the mark. Particles collect in a shared list that a delayed call returns to the object pool one
 * second later. The touch sound plays once per step if at least one enemy was hit. Initialize must
 * run before Execute, because it creates the list.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace BrataRen.ALDATIA
{
    public class PoisonHeroSystem : IReactiveSystem, ISetPool, IInitializeSystem
    {
        private Pool pool;
        private HeroUnitData heroUnit;
        List<GameObject> particles;

        public void Initialize()
        {
            particles = new List<GameObject>();
        }

        public void SetPool(Pool pool)
        {
            this.pool = pool;
            heroUnit = HeroUnitUtils.GetHeroUnitOfType(HeroType.PoisonIvy);
        }

        public TriggerOnEvent trigger
        {
            get
            {
                return GameMatcher.GameStatus.OnEntityAdded();
            }
        }

        public void Execute(List<Entity> entities)
        {
            
                
            foreach (var gameStatusEntity in entities)
            {
                if (gameStatusEntity.gameStatus.value.Equals(GameStatus.ENEMIES_ADVANCING) && (pool.GetGroup(GameMatcher.Enemy).count > 0))
                {
                    Entity[] hitEntities = pool.GetGroup(GameMatcher.PoisonHero).GetEntities();
                    
                    foreach (var hitEntity in hitEntities)
                    {
                        // Asks the enemy view to return its current particles before the poison
                        // effect is attached.
                        hitEntity.view.controller.gameObject.GetComponent<EnemyViewController>().ReturnParticles();
                        GameObject particleInstance = ObjectPool.GetInstance().GetObject("PoisonivyDamage");
                        particleInstance.gameObject.transform.position = hitEntity.view.controller.gameObject.transform.position;
                        particleInstance.gameObject.transform.SetParent(hitEntity.view.controller.gameObject.transform);
                        particleInstance.transform.localScale = Vector3.one * 0.7f;
                        particleInstance.SetActive(true);
                        particles.Add(particleInstance);
                        // One delayed call is made per hit enemy; the first to fire returns every
                        // particle in the list, and later ones find it empty unless more were
                        // added.
                        LeanTween.delayedCall(1f, ReturnParticles);
                        hitEntity.health.ApplyDamage(new Damage(hitEntity.poisonHero.Damage));
                        StageUtils.GiveDamageWithHeroUnit(heroUnit.id, heroUnit.level, hitEntity.poisonHero.Damage);
                        // Removing the mark means each poisoning deals damage on one advance only.
                        hitEntity.RemovePoisonHero();
                    }

                    if(hitEntities.Length > 0)
                    {
                        GameServices.GetAudioService()
                        .PlayEffect("poison_ivy_touch");
                    }
                }
                
            }
            
        }

        void ReturnParticles()
        {
            foreach (GameObject part in particles)
            {
                ObjectPool.GetInstance().ReturnObject(part);
            }

            particles.Clear();
        }
    }
}
