/*
 * Drives a unit's visuals and lifetime from its linked entity. Show picks the sprite, the trail
 * colour and a trail object by power level. Each frame, the unit becomes solid once it enters the
 * play area and is marked dead when it leaves it again.
 */
using BrataRen.Framework;
using UnityEngine;
using Entitas;
using BrataRen.ALDATIA;

namespace BrataRen.ALDATIA
{
	public class UnitViewController : ViewController
	{
		/// <summary>
		/// Static, so it is shared by all units: only the first unit to leave after activating
		/// moves the commander and raises the event.
		/// </summary>
		public static bool didFirstUnitComeBack = false;

		public Collider2D collisionCollider;
		public GameObject visualGO;
		public SpriteRenderer baseSprite;
		public ParticleSystem trail;

		bool isActiveInGame = false;

		Transform particleTrail;

		public override void Show(bool animated)
		{
			base.Show(animated);
			int powerLevel = GetComponent<EntityLink>().entity.unit.data.powerLevel;
			UnitVisualData data = UnitVisualFactory.Instance.GetUnitVisual(powerLevel);

			baseSprite.sprite = data.visual;
			collisionCollider.isTrigger = true;
			visualGO.SetActive(false);
			var mainTrail = trail.colorOverLifetime;
			mainTrail.color = UnitVisualFactory.Instance.GetUnitColor(powerLevel);
			// Levels up to 30 map to their own trail; higher levels cycle through 25 to 29, so
			// level 37 uses Trail_27.
			int trailPoint = powerLevel <= 30 ? powerLevel : 25 + powerLevel % 5;
			particleTrail = transform.Find("Visual/Trail_" + trailPoint.ToString());

			if(particleTrail != null)		
				particleTrail.gameObject.SetActive(true);
		}

		void Update()
		{
			if(this.gameObject.GetEntityLink().entity.isDead)
				return;

			transform.up = rigidbody.velocity.normalized;
 		
			// In bounds means above the y threshold and strictly inside
			// ±ACTIVATE_UNIT_THRESHOLD_X; anything else is off bounds.
			bool isOffBounds = (transform.position.y > Constants.ACTIVATE_UNIT_THRESHOLD && transform.position.x < Constants.ACTIVATE_UNIT_THRESHOLD_X && transform.position.x > -Constants.ACTIVATE_UNIT_THRESHOLD_X) == false;

			if(isActiveInGame == false && !isOffBounds)
			{
				isActiveInGame = true;
				collider.isTrigger = false;
				if(this.gameObject.GetEntityLink().entity.isLastUnit)
					Pools.sharedInstance.game.CreateEntity().IsLastUnitSpawned(true);
			}

			if(isActiveInGame && isOffBounds)
			{
				if(didFirstUnitComeBack == false)
				{				
					PlayerUtils.GetGame().player.commander.position.x = transform.position.x;
					GameEvents.RaiseFirstEnemyReturnedEvent();
					didFirstUnitComeBack = true;
				}

				this.gameObject.GetEntityLink().entity.isDead = true;
			}

			visualGO.SetActive(!isOffBounds);
		}

		public override void Reset ()
		{
			base.Reset ();
			isActiveInGame = false;
			collider.isTrigger = true;
			visualGO.SetActive(false);

			if(particleTrail != null)		
				particleTrail.gameObject.SetActive(false);
		}
	}
}
