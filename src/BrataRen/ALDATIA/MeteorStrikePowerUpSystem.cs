/*
 * Runs the meteor power-up. While idle, Execute consumes MeteorStrikePowerUp entities, resets the
 * completion counters, sets POWERUP and plays the start sound. While animating, it counts 100
 * ticks, and at tick 5 it launches six meteors, one per grid column, each after a random delay of
 * up to 1 s. Each meteor flies at that column's first enemy, or straight up if the column has
 * none. Every landing reports through FinishMeteorStrikeAnimation. The strike ends two frames
 * after the later of two events, the tick count running out or the sixth meteor landing: status
 * returns to WAITING_INPUT, the buttons are re-enabled and the hit effects go back to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Entitas;
using BrataRen.Framework.Context;
using BrataRen.Framework.SceneAttach;
using UnityEngine;

namespace BrataRen.ALDATIA {
	public class MeteorStrikePowerUpSystem : ISetPool, IExecuteSystem, IInitializeSystem
	{
		#region Member variables
		private Pool pool;
		#endregion

		/// <summary>
		/// Length of the tick phase only; the end of the strike also waits for all six meteors.
		/// </summary>
		private int tickForAnimation = 100;
		private int tick;
		private GameData game;
		private Animator heroAnim;
		private GameObject meteor1;
		private GameObject meteor2;

		private bool isAnimating;

		public List<GameObject> particles;

        /// <summary>
        /// Counts meteors finished in the current strike and is reset when a new request is found.
        /// </summary>
        private int endedAttackCount = 0;
        /// <summary>
        /// Set once six meteors have finished; with isAnimating false it allows the end of the
        /// strike.
        /// </summary>
        private bool isAnimationEnded = false;

        private float time = 0;

		#region IInitializeSystem implementation
		public void Initialize ()
		{
			particles = new List<GameObject>();
			this.game = (GameData)Context.GetInstance().GetData("game_context", "game_data");
			this.heroAnim = GameObject.FindGameObjectWithTag("Hero").GetComponent<Animator> ();
		}
		#endregion

		#region ISetPool implementation
		public void SetPool (Pool pool)
		{
			this.pool = pool;
		}
		#endregion

		#region IExecuteSystem implementation
		public void Execute ()
		{
			if (!isAnimating) {
				var matches = pool.GetGroup (GameMatcher.MeteorStrikePowerUp).GetEntities ();
                // Counters are reset before the loop, so several requests in one frame start a
                // single animation with fresh counts.
                if (matches.Length > 0) {
                    endedAttackCount = 0;
                    isAnimationEnded = false;
                }
				foreach (var match in matches) {
					pool.ReplaceGameStatus (GameStatus.POWERUP);
					isAnimating = true;
					pool.DestroyEntity (match);
					GameServices.GetAudioService().PlayEffect("meteorstrikestart");
				}
			} else {
				tick++;

				// Tick 100 only ends the tick phase; if meteors are still flying, the last landing
				// calls AttemptEndingMeteorAttack instead.
				if (tick == tickForAnimation) {
					tick = 0;
					isAnimating = false;
                    AttemptEndingMeteorAttack();
				} else if (tick == 5) {
					AnimateBigMeteorStrike ();
				}
			}
		}
        #endregion

        private void AttemptEndingMeteorAttack() {
            // Both conditions are checked here at tick 100 and at the sixth landing, so whichever
            // of the two happens last schedules the end.
            if (!isAnimating && isAnimationEnded) {
                // The end work runs in a coroutine attached to the scene, after PerformAfter waits
                // two frames.
                Framework.SceneAttach.SceneAttachment.AttachCoroutine(PerformAfter(2, () => {
                    pool.ReplaceGameStatus(GameStatus.WAITING_INPUT);
                    UiUtils.EnablePowerUpButtons();
                    ReturnParticles();
                }));
            }
        }

		private void StartMeteorStrikeAnimation ()
		{
			meteor1 = ObjectPool.GetInstance().GetObject ("Meteor1");
			meteor2 = ObjectPool.GetInstance().GetObject ("Meteor2");
			heroAnim.SetBool ("Attack", true);
			meteor1.transform.position = new Vector3(6f, -12.15f, 0f);
			meteor2.transform.position = new Vector3(game.player.commander.position.x + 0.3f, game.player.commander.position.y + 1.2f, 0f);
			LeanTween.move (meteor1, meteor2.transform.position, 1f);
			meteor1.gameObject.SetActive(true);
			meteor2.gameObject.SetActive(true);
		}

		private void FinishMeteorStrikeAnimation ()
		{
			GameServices.GetAudioService().PlayEffect("meteorstrikehit");
			heroAnim.SetBool ("Attack", false);
            // Six matches the number of meteors launched, including those thrown into empty
            // columns.
            if (++endedAttackCount >= 6) {
                isAnimationEnded = true;
                AttemptEndingMeteorAttack();
            }
		}

		private void PerformMeteorStrikeDamageAnimation (Entity enemy)
		{
			var particle = ObjectPool.GetInstance().GetObject ("Meteor4");
			particle.transform.localScale = new Vector3 (1.4f, 1.4f, 1.4f);
			particles.Add(particle);
			// The particle is tracked even when the enemy has no view, so it is still returned at
			// the end, but it is placed and shown only if a view exists.
			if (enemy != null && enemy.hasView) {
				particle.transform.position = enemy.view.controller.position;
				particle.gameObject.SetActive(true);
				enemy.view.controller.gameObject.GetComponent<EnemyViewController>().AnimateDamage();
			}
		}

		private void PerformMeteorStrike (Entity enemy) {
			// The enemy may have lost its view while the meteor flew; damage and the hit event
			// apply only if it still has one.
			if (enemy != null && enemy.hasView) {
				enemy.health.ApplyDamage (new Damage (StageUtils.GetMeteorStrikeDamage()));
				GameEvents.RaiseHitEnemyEvent();
			}
        }

		private void PerformBigMeteorStrike () {
			var enemies = pool.GetGroup (GameMatcher.Enemy).GetEntities ();
			if (enemies.Length > 0) {
				AnimateBigMeteorStrike ();
			}
		}

		private void ReturnParticles () {
			foreach (var particle in particles) {
				ObjectPool.GetInstance().ReturnObject(particle);
			}
			particles.Clear ();
		}

		private void AnimateBigMeteorStrike () {
			for (int i = 0; i < 6; i++) {

                // i runs from 0 to 5, one per column of the 6-wide grid.
                var enemy = GridUtils.GetFirstEnemy(pool, i);
                if (enemy != null && enemy.hasView) {
                    var enemyGridPosition = GridUtils.GetFirstEnemyPosition(pool, i);
                    var meteor3 = ObjectPool.GetInstance().GetObject("Meteor3");
                    // Launch points lie 2 units apart, from x = -5 to x = 5, and 5 units below the
                    // commander (-7 + 2).
                    var startPos = new Vector3(-5f + 2f * i, game.player.commander.position.y - 7f + 2f, 0f);
                    var enemyPos = enemy.view.controller.position;
                    meteor3.transform.position = startPos;
                    meteor3.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Atan2(enemyGridPosition.y - startPos.y, enemyPos.x - startPos.x) * 180 / Mathf.PI - 90);
				    // The float Range includes both ends, so each launch waits between 0 and 1 s.
				    var delay = UnityEngine.Random.Range(0, 1f);
				    LeanTween.delayedCall(delay, () => {
					    ThrowMeteor(enemy, meteor3, enemyGridPosition, enemyPos, startPos, false);
				    });
                } else {
                    var meteor3 = ObjectPool.GetInstance().GetObject("Meteor3");
                    var startPos = new Vector3(-5f + 2f * i, game.player.commander.position.y - 7f + 2f, 0f);
                    // An empty column still throws a meteor, straight up to y = 15 at the same x,
                    // so it counts toward the six finishes.
                    var enemyPos = new Vector3(startPos.x, 15, 0);
                    meteor3.transform.position = startPos;
                    meteor3.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Atan2(enemyPos.y - startPos.y, enemyPos.x - startPos.x) * 180 / Mathf.PI - 90);
                    var delay = UnityEngine.Random.Range(0, 1f);
                    LeanTween.delayedCall(delay, () => {
                        ThrowMeteor(enemy, meteor3, Vector3.zero, enemyPos, startPos, true);
                    });
                }
			}
		}

		private void ThrowMeteor(Entity enemy, GameObject meteor, Vector3 enemyGridPosition, Vector3 enemyPos, Vector3 startPos, bool blankArea) {
			meteor.SetActive(true);
            if (!blankArea) {
                // Flight time grows with vertical distance at 17 units per second; 8.5 units take
                // 0.5 s.
                LeanTween.move(meteor, new Vector3(enemyGridPosition.x, enemyGridPosition.y, enemyPos.z), (enemyGridPosition.y - startPos.y) / 17f).setOnComplete(() => {
                    if (enemy != null) { 
                        PerformMeteorStrikeDamageAnimation(enemy);
                        PerformMeteorStrike(enemy);
                    }
                    // The meteor returns to the pool on landing, while the hit effects wait for
                    // the end of the strike.
                    ObjectPool.GetInstance().ReturnObject(meteor);
                    FinishMeteorStrikeAnimation();
                });
            } else {
                LeanTween.move(meteor, enemyPos, (enemyPos.y - startPos.y) / 17f).setOnComplete(() => {
                    ObjectPool.GetInstance().ReturnObject(meteor);
                    FinishMeteorStrikeAnimation();
                });
            }
		}

		/// <summary>
		/// Yields null once per frame; with frames = 2, work runs after the second yield.
		/// </summary>
		private IEnumerator PerformAfter (int frames, System.Action work) {
			int startFrame = 0;
			while (startFrame < frames) {
				yield return null;
				startFrame++;
			}
			work();
		}
	}
}
