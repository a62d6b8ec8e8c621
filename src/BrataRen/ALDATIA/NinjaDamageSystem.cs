/*
 * Applies ninja damage while the pool-wide ninja hit count lasts. Each NinjaDamage added to an
 * entity with health uses one hit, queues its value as damage, and credits it to the ninja hero
 * unit.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace BrataRen.ALDATIA
{
    public class NinjaDamageSystem : IReactiveSystem, ISetPool
    {
        
        private Pool pool;
        private HeroUnitData heroUnit;
        public TriggerOnEvent trigger
        {
            get
            {
                return GameMatcher.NinjaDamage.OnEntityAdded();
            }
        }

        public void Execute(List<Entity> entities)
        {
            foreach (Entity hitEntity in entities)
            {
                if (pool.hasNinjaHero && pool.ninjaHero.hitCount > 0 && hitEntity.hasHealth)
                {
                    pool.ReplaceNinjaHero(pool.ninjaHero.hitCount - 1);
                    hitEntity.health.ApplyDamage(new Damage(hitEntity.ninjaDamage.value));
                    StageUtils.GiveDamageWithHeroUnit(heroUnit.id, heroUnit.level, hitEntity.ninjaDamage.value);
                }

                // The component is removed whether or not the hit landed, so unapplied damage is
                // discarded rather than kept.
                hitEntity.RemoveNinjaDamage();
            }
        }

        public void SetPool(Pool pool)
        {
            this.pool = pool;
            heroUnit = HeroUnitUtils.GetHeroUnitOfType(HeroType.Ninja);
        }
    }
}
