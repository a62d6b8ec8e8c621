/*
 * Spends a shared juggernaut damage budget on entities flagged as touched. Each touch deals at
 * most the target's current health, subtracts that from the pool-wide remainder, and records it
 * for the juggernaut hero unit.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace BrataRen.ALDATIA
{
    public class JuggernautDamageSystem : IReactiveSystem, ISetPool
    {
        private Pool pool;
        private HeroUnitData heroUnit;
        public TriggerOnEvent trigger
        {
            get
            {
                return GameMatcher.JuggernautTouched.OnEntityAdded();
            }
        }

        public void Execute(List<Entity> entities)
        {
            foreach (Entity hitEntity in entities)
            {
                if (pool.hasJuggernautRemainingDamage && (pool.juggernautRemainingDamage.value > 0) && hitEntity.hasHealth)
                {
                    // Capping at current health keeps overkill from draining the budget: with 5
                    // health and 12 remaining, 5 is dealt and 7 stays.
                    int damageDealt = Mathf.Min(hitEntity.health.value, pool.juggernautRemainingDamage.value);
                    hitEntity.health.ApplyDamage(new Damage(damageDealt));
                    StageUtils.GiveDamageWithHeroUnit(heroUnit.id, heroUnit.level, damageDealt);
                    pool.ReplaceJuggernautRemainingDamage(pool.juggernautRemainingDamage.value - damageDealt);
                }

                // The flag is cleared even when no damage is dealt, so a later touch can trigger
                // again.
                hitEntity.IsJuggernautTouched(false);
            }
        }

        public void SetPool(Pool pool)
        {
            this.pool = pool;
            heroUnit = HeroUnitUtils.GetHeroUnitOfType(HeroType.Juggernaut);
        }
    }
}
