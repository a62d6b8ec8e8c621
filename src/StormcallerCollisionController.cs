/*
 * Damages enemies on physical collision for any hero carrying this component, and corrects
 * near-horizontal velocity. It flags the enemy with IsStormcallerHero when the source is a
 * Stormcaller. Contacts from below on shielded enemies deal no damage.
 */
using BrataRen.ALDATIA;
using BrataRen.Framework.Services.AudioService;
using UnityEngine;

public class StormcallerCollisionController : MonoBehaviour
{
    private Rigidbody2D rb;

    private void Awake()
    {
        this.rb = this.GetComponent<Rigidbody2D>();
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.gameObject.layer == LayerMask.NameToLayer("EnemySoft"))
        {
            //Damage enemy
            EntityLink sourceEntityLink = this.GetComponentInParent<EntityLink>();
            EntityLink targetEntityLink = collision.gameObject.GetComponent<EntityLink>();
            ContactDirection contactDirection = ContactHelper.GetContactDirection(collision.collider.bounds, collision.contacts[0].point);
            if (sourceEntityLink != null && targetEntityLink != null)
            {
                if (targetEntityLink.entity.hasHealth && sourceEntityLink.entity.hasDamage)
                {
                    bool isShieldEnemy = FlagsHelper.IsSet(contactDirection, ContactDirection.Down) && targetEntityLink.entity.isShield;
                    // Unlike the Poison Ivy controller, damage here does not depend on hero type;
                    // only the Stormcaller flag does, and that flag is set once per enemy.
                    if (!isShieldEnemy)
                    {
                        // No hit sound is played here; only the wall sound below.
                        targetEntityLink.entity.health.ApplyDamage(new Damage(sourceEntityLink.entity.damage.value));
                        GameEvents.RaiseHitEnemyEvent();
                        if (sourceEntityLink.entity.heroUnit.data.heroType == HeroType.Stormcaller && !targetEntityLink.entity.isStormcallerHero) 
                        {
                            targetEntityLink.entity.IsStormcallerHero(true);
                        }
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
        // Same correction as the other hero controllers: a velocity of (6, -0.5) becomes about
        // (5.83, -1.5).
        if (angleRight <= Constants.MIN_BOUNCE_ANGLE || angleLeft <= Constants.MIN_BOUNCE_ANGLE)
        {
            // avoid bounce between 2 wall and make it loop
            float velocityX = Mathf.Sqrt(Mathf.Max(0, Mathf.Pow(rb.velocity.x, 2) - 2 * Mathf.Abs(rb.velocity.y) - 1));
            rb.velocity = new Vector2(velocityX * Mathf.Sign(rb.velocity.x), rb.velocity.y + Mathf.Sign(rb.velocity.y) * 1);
        }

    }
}
