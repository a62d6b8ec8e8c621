/*
 * On hitting an EnemySoft enemy, deals this unit's damage to each entity GridUtils returns around
 * that enemy's grid origin within 1, credits the Kamikaze hero unit and puts smoke on each, then
 * marks the unit dead. Smoke returns to the pool after one second, walls play a sound, and
 * near-flat paths are steepened.
 */
using UnityEngine;
using System.Collections.Generic;
using BrataRen.ALDATIA;
using BrataRen.Framework.SceneAttach;
using Entitas;

public class KamikazeCollisionController : MonoBehaviour
{
	private Rigidbody2D rigidbody;
	private EntityLink unitLink;

	private List<GameObject> particles;

	void Awake()
	{
		rigidbody = GetComponent<Rigidbody2D>();
		unitLink = GetComponentInParent<EntityLink>();

		particles = new List<GameObject> ();
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.collider.gameObject.layer == LayerMask.NameToLayer("EnemySoft"))
		{
			EntityLink enemyLink = 	collision.collider.gameObject.GetComponentInParent<EntityLink>();
			Entity[] neighbors = GridUtils.GetNeighbors(Pools.sharedInstance.game, enemyLink.entity.node.origin, 1);
			HeroUnitData unitData = HeroUnitUtils.GetHeroUnitOfType(HeroType.Kamikaze);

			foreach (var neighbor in neighbors) {
				// Each neighbor gets its own damage, stat credit, smoke and hit event, so one
				// collision can raise several hit events.
				neighbor.health.ApplyDamage(new Damage(unitLink.entity.damage.value));
				StageUtils.GiveDamageWithHeroUnit(unitData.id, unitData.level, unitLink.entity.damage.value);

				GameObject particle = ObjectPool.GetInstance().GetObject("KamikazeSmoke");
				particle.gameObject.transform.position = neighbor.view.controller.gameObject.transform.position;
				particle.SetActive(true);
				particles.Add(particle);

				GameEvents.RaiseHitEnemyEvent();
			}

			LeanTween.delayedCall(1f, ReturnParticles);

			GameServices.GetAudioService().PlayEffect("kamikaze_hit");

			// The unit dies after one enemy contact, however many neighbors were hit.
			unitLink.entity.IsDead(true);
		}

		if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Wall"))
		{
			GameServices.GetAudioService().PlayEffect("hitwall");
		}

		float angleRight = Vector3.Angle(Vector3.right, rigidbody.velocity);
		float angleLeft = Vector3.Angle(Vector3.left, rigidbody.velocity);

		if (angleRight <= Constants.MIN_BOUNCE_ANGLE || angleLeft <= Constants.MIN_BOUNCE_ANGLE)
		{
			// Same steepening as the other units: (5, 0.5) becomes about (4.80, 1.5); x drops to 0
			// when x² − 2|y| − 1 is negative.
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
