/*
 * Applies Poison Ivy hits to enemies on physical collision and keeps the projectile from settling
 * into flat horizontal motion. A hit needs a source entity with Damage and hero type PoisonIvy,
 * and a target with Health; contact on the lower side of a shielded enemy is ignored. The first
 * hit on an enemy attaches a PoisonHero component and a pooled smoke particle parented to that
 * enemy. Every hit also deals direct damage.
 */
using BrataRen.ALDATIA;
using BrataRen.Framework.Services.AudioService;
using System.Collections.Generic;
using UnityEngine;

public class PoisonIvyCollisionController : MonoBehaviour
{
    List<GameObject> particles;
    private Rigidbody2D rb;

    private void Awake()
    {
        this.rb = this.GetComponent<Rigidbody2D>();
    }

    private void Start()
    {
        particles = new List<GameObject>();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.gameObject.layer == LayerMask.NameToLayer("EnemySoft"))
        {
            //Damage enemy
            EntityLink sourceEntityLink = this.GetComponentInParent<EntityLink>();
            EntityLink targetEntityLink = collision.gameObject.GetComponent<EntityLink>();
            // Uses only the first contact point, compared against the enemy collider's bounds.
            ContactDirection contactDirection = ContactHelper.GetContactDirection(collision.collider.bounds, collision.contacts[0].point);
            if (sourceEntityLink != null && targetEntityLink != null)
            {
                if (targetEntityLink.entity.hasHealth && sourceEntityLink.entity.hasDamage)
                {
                    // The shield blocks only contacts whose direction has the Down flag; hits from
                    // other sides still damage shielded enemies.
                    bool isShieldEnemy = FlagsHelper.IsSet(contactDirection, ContactDirection.Down) && targetEntityLink.entity.isShield;
                    if (!isShieldEnemy && sourceEntityLink.entity.heroUnit.data.heroType == HeroType.PoisonIvy)
                    {
                        // Later hits skip this block, so the poison component and smoke are added
                        // only while the enemy lacks PoisonHero.
                        if (!targetEntityLink.entity.hasPoisonHero)
                        {
                            targetEntityLink.entity.AddPoisonHero(sourceEntityLink.entity.heroUnit.data.Damage);
                            GameObject poisonParticle = ObjectPool.GetInstance().GetObject("PoisonivySmoke");
                            collision.collider.gameObject.GetComponent<EnemyViewController>().AddParticleToList(poisonParticle);
                            if(targetEntityLink.entity.enemy.data.type.Equals("superstrong"))
                            {
                                poisonParticle.transform.localScale = Vector3.one * 2.8f;
                            }
                            else
                            {
                                poisonParticle.transform.localScale = Vector3.one * 1.4f;
                            }
                            poisonParticle.transform.position = collision.collider.gameObject.transform.position;
                            // Parented to the enemy so the smoke moves with it; the enemy's view
                            // controller also holds it in its list.
                            poisonParticle.transform.SetParent(collision.collider.gameObject.transform);
                            poisonParticle.SetActive(true);
                        }
                        // Direct damage uses the source's Damage component, while the poison uses
                        // the hero data's Damage value, so the two amounts can differ.
                        targetEntityLink.entity.health.ApplyDamage(new Damage(sourceEntityLink.entity.damage.value));
                        GameEvents.RaiseHitEnemyEvent();
                        GameServices.GetAudioService().PlayEffect("poison_ivy_hit", 1f, 1f, false);
                    }

                }
            }
        }
        if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Wall"))
        {
            GameServices.GetAudioService().PlayEffect("hitwall", 1f, 1f, false);
        }

        float angleRight = Vector3.Angle(Vector3.right, rb.velocity);
        float angleLeft = Vector3.Angle(Vector3.left, rb.velocity);
        // Example: velocity (-8, 0) gives x = sqrt(64 - 0 - 1) ≈ 7.94, kept negative. Since
        // Mathf.Sign(0) is 1, y becomes 1, so the new velocity is (-7.94, 1).
        if (angleRight <= Constants.MIN_BOUNCE_ANGLE || angleLeft <= Constants.MIN_BOUNCE_ANGLE)
        {
            // avoid bounce between 2 wall and make it loop
            float velocityX = Mathf.Sqrt(Mathf.Max(0, Mathf.Pow(rb.velocity.x, 2) - 2 * Mathf.Abs(rb.velocity.y) - 1));
            rb.velocity = new Vector2(velocityX * Mathf.Sign(rb.velocity.x), rb.velocity.y + Mathf.Sign(rb.velocity.y) * 1);
        }
    }

}
