/*
 * Handles a unit's 2D collisions: hitting a soft enemy deals the unit's damage, hitting a wall
 * plays a sound, and a near-horizontal bounce is made steeper.
 */
using BrataRen.Framework;
using BrataRen.ALDATIA;
using UnityEngine;

public class UnitCollisionController : MonoBehaviour 
{
	Rigidbody2D rb;

	void Awake()
	{
		rb = GetComponent<Rigidbody2D>();
	}

	void Update()
	{
		Debug.DrawRay(transform.position, rb.velocity, Color.red, Time.deltaTime);
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		//hit an enemy,deal damage if it has health and unit has damage
		if(collision.collider.gameObject.layer == LayerMask.NameToLayer("EnemySoft"))
		{
			// The unit's own link may sit on a parent object, while the enemy's link is taken from
			// the collided object itself.
			var entityLink = GetComponentInParent<EntityLink>();
			var collisionEntityLink = collision.gameObject.GetComponent<EntityLink>();

			ContactDirection contactDir = ContactHelper.GetContactDirection(collision.collider.bounds, collision.contacts[0].point);

			if(entityLink != null && collisionEntityLink != null)
			{
 				if(collisionEntityLink.entity.hasHealth)
				{
					if(entityLink.entity.hasDamage)
					{
						bool isDown = FlagsHelper.IsSet(contactDir, ContactDirection.Down);
						bool isShield = collisionEntityLink.entity.isShield;
						
						// A shielded enemy takes no damage when the contact falls on its Down
						// side.
						if(!(isDown && isShield))
						{
							collisionEntityLink.entity.health.ApplyDamage(new Damage(entityLink.entity.damage.value));
							GameEvents.RaiseHitEnemyEvent();
						}
					}
				}
			}		
		}

		if(collision.collider.gameObject.layer == LayerMask.NameToLayer("Wall"))
		{
			GameServices.GetAudioService().PlayEffect("hitwall");			
		}

		float angleRight = Vector3.Angle(Vector3.right, rb.velocity);
		float angleLeft = Vector3.Angle(Vector3.left, rb.velocity);

		// Steepens near-horizontal motion: a velocity of (5, 2) gives x = √(25 − 4 − 1) ≈ 4.47 and
		// y = 3. Mathf.Sign(0) is 1, so a perfectly flat velocity gains upward speed.
		if(angleRight <= Constants.MIN_BOUNCE_ANGLE || angleLeft <= Constants.MIN_BOUNCE_ANGLE)
		{
			// A negative x² - 2|y| - 1 is taken as 0, so x becomes 0.
			float velocityX = Mathf.Sqrt(Mathf.Max(0, Mathf.Pow(rb.velocity.x, 2f) - 2f * Mathf.Abs(rb.velocity.y) - 1f));
			rb.velocity = new Vector2(velocityX * Mathf.Sign(rb.velocity.x), rb.velocity.y + Mathf.Sign(rb.velocity.y) * 1f);			
		}
	}
}
