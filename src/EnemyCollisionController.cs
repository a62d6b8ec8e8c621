/*
 * Sits on an enemy object and reacts to hits from player units. Solid unit collisions and
 * hero-unit trigger overlaps each spawn a pooled hit particle. Hotshot projectile overlaps also
 * deal half the hotshot's damage, record it in stage stats and play a hit sound. Both sides are
 * found through the nearest EntityLink up the parent chain, and nothing happens unless both links
 * exist.
 */
using BrataRen.ALDATIA;
using UnityEngine;
public class EnemyCollisionController : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {
       // Layers are looked up by name on each call. A name that is not defined gives -1 and never
       // matches.
       if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Unit"))
{
            EntityLink collidingEntityLink = collision.gameObject.GetComponentInParent<EntityLink>();
            EntityLink containingEntityLink = GetComponentInParent<EntityLink>();


            if (collidingEntityLink != null && containingEntityLink != null)
            {
                // The first contact point places the effect where the unit struck.
                UnitAttackAnimation(containingEntityLink.entity, collidingEntityLink.entity, collision.contacts[0].point);
            }
        }
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.layer == LayerMask.NameToLayer("HeroUnit"))
        {
            EntityLink collidingEntityLink = collider.gameObject.GetComponentInParent<EntityLink>();
            EntityLink containingEntityLink = GetComponentInParent<EntityLink>();


            if (collidingEntityLink != null && containingEntityLink != null)
            {
                // A trigger gives no contact points, so the effect is placed at this enemy's
                // position.
                UnitAttackAnimation(containingEntityLink.entity, collidingEntityLink.entity, transform.position);
            }
        }

        if (collider.gameObject.layer == LayerMask.NameToLayer("HotshotUnit"))
        {
            EntityLink collidingEntityLink = collider.gameObject.GetComponentInParent<EntityLink>();
            EntityLink containingEntityLink = GetComponentInParent<EntityLink>();
            HeroUnitData hero = HeroUnitUtils.GetHeroUnitOfType(HeroType.Hotshot);
            if (collidingEntityLink != null && containingEntityLink != null)
            {
                // Integer division halves the hotshot damage, rounding down. A Damage of 7 applies
                // 3, and the same 3 is logged as "hotshot_projectile" damage.
                containingEntityLink.entity.health.ApplyDamage(new Damage(hero.Damage/2));
                StageUtils.GiveDamageWithHeroUnit("hotshot_projectile", 0, (hero.Damage/2));
                UnitAttackAnimation(containingEntityLink.entity, collidingEntityLink.entity, transform.position);
                GameServices.GetAudioService().PlayEffect("hotshot_hit");
            }
        }


    }

    /// <summary>
    /// Takes a hit particle from the pool and scales it by enemy type: 2.4 for superstrong, 1.8 for
    /// strong and 1.2 for others. It tints the particle from the attacker's unit power level and
    /// returns it to the pool after the particle system's main duration.
    /// </summary>
    private void UnitAttackAnimation(Entitas.Entity entity, Entitas.Entity attackerEntity, Vector3 pos)
    {
        GameObject physicalAttackObject = ObjectPool.GetInstance().GetObject("unit_attack_particle");
      

        //change scale of particle
        if (entity.enemy.data.type.Equals("superstrong"))
        {
            physicalAttackObject.transform.localScale = Vector3.one * 2.4f;
        }
        else if(entity.enemy.data.type.Equals("strong"))
        {
            physicalAttackObject.transform.localScale = Vector3.one * 1.8f;
        } else
        {
            physicalAttackObject.transform.localScale = Vector3.one * 1.2f;
        }



        ParticleSystem ps = physicalAttackObject.GetComponent<ParticleSystem>();
        // The main duration becomes the delay before the object goes back to the pool.
        float totalDuration = ps.main.duration;

        ParticleSystem.ColorOverLifetimeModule color = ps.colorOverLifetime;

        // The colour comes from the attacker's unit data, so only an attacker with a unit
        // component tints the effect (a hotshot side shot's link has no entity).
        if (attackerEntity != null && attackerEntity.hasUnit)
        {
            color.color  = UnitVisualFactory.Instance.GetUnitColor(attackerEntity.unit.data.powerLevel);
        }

        physicalAttackObject.transform.position = pos;


       
        
        physicalAttackObject.SetActive(true);
        Util.DelayedCall(totalDuration, () => ObjectPool.GetInstance().ReturnObject(physicalAttackObject));
    }
}
