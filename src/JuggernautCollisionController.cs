/*
 * Drives a unit that passes through enemies as a trigger. Each EnemySoft enemy it touches is
 * flagged as touched once, with a hit event and sound. OnEnable fills the entity's
 * remaining-damage component from its damage and listens to that group; when the pool's remaining
 * damage reaches zero or below, the unit is marked dead and a pooled destroy effect plays for one
 * second. Wall tags reflect velocity by hand, and near-flat paths are steepened as in the other
 * units.
 */
using UnityEngine;
using System.Collections.Generic;
using BrataRen.ALDATIA;
using BrataRen.Framework.SceneAttach;
using Entitas;

public class JuggernautCollisionController : MonoBehaviour {

	private Rigidbody2D rigidbody;
	private EntityLink unitLink;

	private List<GameObject> particles;

	void Awake()
	{
		rigidbody = GetComponent<Rigidbody2D>();
		unitLink = GetComponentInParent<EntityLink>();

		particles = new List<GameObject> ();
	}

	void OnEnable() {
		// Refills remaining damage to full damage on each enable, so a reused unit starts fresh.
		if(unitLink != null && unitLink.entity != null)
			unitLink.entity.ReplaceJuggernautRemainingDamage(unitLink.entity.damage.value);
	
		if (Pools.sharedInstance != null && Pools.sharedInstance.game != null)
			Pools.sharedInstance.game.GetGroup(GameMatcher.JuggernautRemainingDamage).OnEntityAdded += OnRemainingDamageChanged;
	}

	void OnRemainingDamageChanged(Group group, Entity entity, int index, IComponent component) {
		// Reads the pool-level value, not the entity passed in.
		if (Pools.sharedInstance.game.juggernautRemainingDamage.value <= 0) {
			unitLink.entity.IsDead (true);

			GameObject particle = ObjectPool.GetInstance().GetObject("JuggernautDestroy");
			particle.transform.position = this.gameObject.transform.position;
			particles.Add(particle);
			particle.SetActive(true);

			// The effect goes back to the pool after one second.
			LeanTween.delayedCall(1f, ReturnParticles);
		}
	}

	void OnDisable() {
		if(unitLink != null && unitLink.entity != null)
			unitLink.entity.RemoveJuggernautRemainingDamage ();
		
		if (Pools.sharedInstance != null && Pools.sharedInstance.game != null)
			Pools.sharedInstance.game.GetGroup(GameMatcher.JuggernautRemainingDamage).OnEntityAdded -= OnRemainingDamageChanged;
	}

	void OnDestroy() {
		// Checked first because OnDisable, which runs before OnDestroy, may already have removed
		// it.
		if(unitLink != null && unitLink.entity != null && unitLink.entity.hasJuggernautRemainingDamage)
			unitLink.entity.RemoveJuggernautRemainingDamage ();

		if (Pools.sharedInstance != null && Pools.sharedInstance.game != null)
			Pools.sharedInstance.game.GetGroup(GameMatcher.JuggernautRemainingDamage).OnEntityAdded -= OnRemainingDamageChanged;
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.layer == LayerMask.NameToLayer("EnemySoft"))
		{
			EntityLink enemyLink = 	collider.gameObject.GetComponentInParent<EntityLink>();

			if (unitLink != null && enemyLink != null && enemyLink.entity.hasHealth && unitLink.entity.hasDamage) {

				// The touched flag keeps an enemy from counting twice and isn't cleared here; once
				// BringDownBalls is set, no new enemies are flagged.
				if (!enemyLink.entity.isJuggernautTouched && !unitLink.entity.hasBringDownBalls) {
					enemyLink.entity.IsJuggernautTouched (true);

					GameEvents.RaiseHitEnemyEvent();

					GameServices.GetAudioService().PlayEffect("juggernaut_hit");
				}
			}
		}

		if (collider.gameObject.CompareTag("LeftWall") || collider.gameObject.CompareTag("RightWall"))
		{
			// Triggers get no physics response, so side walls flip x and the top wall flips y
			// here. Example: (3, 5) hitting LeftWall becomes (−3, 5).
			rigidbody.velocity = new Vector2(-rigidbody.velocity.x, rigidbody.velocity.y);
		}

		if (collider.gameObject.CompareTag("TopWall"))
		{
			rigidbody.velocity = new Vector2(rigidbody.velocity.x, -rigidbody.velocity.y);
		}

		if (collider.gameObject.layer == LayerMask.NameToLayer("Wall"))
		{
			GameServices.GetAudioService().PlayEffect("hitwall");
		}

		float angleRight = Vector3.Angle(Vector3.right, rigidbody.velocity);
		float angleLeft = Vector3.Angle(Vector3.left, rigidbody.velocity);
		
		if (angleRight <= Constants.MIN_BOUNCE_ANGLE || angleLeft <= Constants.MIN_BOUNCE_ANGLE)
		{
			// Same nudge as the other units: vertical speed goes up by about 1 and horizontal
			// speed is adjusted to keep the total speed. x becomes 0 when x² − 2|y| − 1 is
			// negative.
			float velocityX = Mathf.Sqrt(Mathf.Max(0, Mathf.Pow(rigidbody.velocity.x, 2) - 2 * Mathf.Abs(rigidbody.velocity.y) - 1));
			rigidbody.velocity = new Vector2(velocityX * Mathf.Sign(rigidbody.velocity.x), rigidbody.velocity.y + Mathf.Sign(rigidbody.velocity.y) * 1);
		}
	}

	private void ReturnParticles()
	{
		foreach (var item in particles)
		{
			ObjectPool.GetInstance().ReturnObject(item);
		}

		particles.Clear();
	}
}
