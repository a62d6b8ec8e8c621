/*
 * Handles this ball's collisions. Hitting an EnemySoft enemy deals the source entity's damage
 * unless a shielded enemy was struck from below. For a Hotshot source it also spawns a pooled
 * HotshotUnit and smoke at the enemy, sent away from the face that was hit. Smoke is gathered in
 * particles and returned to the pool a second later. Wall hits play a sound, and any collision
 * with a near-flat velocity gets it steepened.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using BrataRen.Framework.Context;
using BrataRen.ALDATIA;
using BrataRen.Framework.SceneAttach;

public class HotshotCollisionController : MonoBehaviour
{
	/// <summary>
	/// Keeps its last value when the contact matches none of the four flags checked below.
	/// </summary>
	private Vector2 direction;
	private List<GameObject> particles;
	private Rigidbody2D rb;

	void Awake()
	{
		rb = GetComponent<Rigidbody2D>();
	}

	void Start()
	{
		particles = new List<GameObject>();
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.collider.gameObject.layer == LayerMask.NameToLayer("EnemySoft"))
		{
			EntityLink sourceEntityLink = GetComponentInParent<EntityLink>();
			EntityLink targetEntityLink = collision.gameObject.GetComponent<EntityLink>();
			ContactDirection contactDirection = ContactHelper.GetContactDirection(collision.collider.bounds, collision.contacts[0].point);
			// A shield-flagged enemy hit on its bottom face blocks the hit: no damage, stats or
			// spawn.
			bool isShieldBlock = FlagsHelper.IsSet(contactDirection, ContactDirection.Down) && targetEntityLink.entity.isShield;

			if (!isShieldBlock)
			{
				// Stats are credited to the Hotshot hero unit whatever type the source is.
				HeroUnitData unitData = HeroUnitUtils.GetHeroUnitOfType(HeroType.Hotshot);
				targetEntityLink.entity.health.ApplyDamage(new Damage(sourceEntityLink.entity.damage.value));
				StageUtils.GiveDamageWithHeroUnit(unitData.id, unitData.level, sourceEntityLink.entity.damage.value);
				GameEvents.RaiseHitEnemyEvent();

				if (sourceEntityLink.entity.heroUnit.data.heroType == HeroType.Hotshot)
				{
					GameObject unit = ObjectPool.GetInstance().GetObject("HotshotUnit");
					GameObject particle = ObjectPool.GetInstance().GetObject("HotshotSmoke");

					ContactDirection direction = ContactHelper.GetContactDirection(collision.collider.bounds, collision.contacts[0].point);

					// Flags are tested Down, Left, Right, Top, so a corner contact takes the first
					// match; the unit moves away from the hit face, e.g. Down sends it up (0, 1).
					if (FlagsHelper.IsSet(direction, ContactDirection.Down))
					{
						this.direction = new Vector2(0, 1);
					}
					else if (FlagsHelper.IsSet(direction, ContactDirection.Left))
					{
						this.direction = new Vector2(1, 0);
					}
					else if (FlagsHelper.IsSet(direction, ContactDirection.Right))
					{
						this.direction = new Vector2(-1, 0);
					}
					else if (FlagsHelper.IsSet(direction, ContactDirection.Top))
					{
						this.direction = new Vector2(0, -1);
					}

					unit.transform.position = collision.gameObject.transform.position;

					particle.transform.position = collision.gameObject.transform.position;
					particle.transform.up = this.direction;
					particles.Add(particle);

					// Superstrong enemies get twice the smoke: (3.6, 1.44, 3.6) against (1.8,
					// 0.72, 1.8).
					if (targetEntityLink.entity.enemy.data.type.Equals("superstrong"))
					{
						particle.transform.localScale = new Vector3(3, 1.2f, 3) * 1.2f;
					}
					else
					{
						particle.transform.localScale = new Vector3(3, 1.2f, 3) * 0.6f;
					}

					unit.transform.up = this.direction;
					unit.transform.SetParent(gameObject.transform.parent);
					// As a trigger the spawned unit passes through colliders rather than bouncing.
					unit.GetComponent<Collider2D>().isTrigger = true;
					unit.SetActive(true);
					particle.SetActive(true);

					// Each hit schedules its own return of the whole list, so smoke from a later
					// hit within that second goes back with the earlier call.
					LeanTween.delayedCall(1f, ReturnParticles);

					unit.GetComponent<Rigidbody2D>().AddForce(500 * this.direction);
				}
			}
		}

		if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Wall"))
		{
			GameServices.GetAudioService().PlayEffect("hitwall");
		}

		// An angle to either horizontal of at most MIN_BOUNCE_ANGLE means the path is nearly flat.
		float angleRight = Vector3.Angle(Vector3.right, rb.velocity);
		float angleLeft = Vector3.Angle(Vector3.left, rb.velocity);

		if (angleRight <= Constants.MIN_BOUNCE_ANGLE || angleLeft <= Constants.MIN_BOUNCE_ANGLE)
		{
			// This adds about 1 to the vertical speed and changes the horizontal speed to keep x²
			// + y² close to its old value. For example, (5, 0.5) becomes (√23 ≈ 4.80, 1.5). When
			// x² − 2|y| − 1 is negative, x becomes 0.
			float velocityX = Mathf.Sqrt(Mathf.Max(0, Mathf.Pow(rb.velocity.x, 2) - 2 * Mathf.Abs(rb.velocity.y) - 1));
			rb.velocity = new Vector2(velocityX * Mathf.Sign(rb.velocity.x), rb.velocity.y + Mathf.Sign(rb.velocity.y) * 1);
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
