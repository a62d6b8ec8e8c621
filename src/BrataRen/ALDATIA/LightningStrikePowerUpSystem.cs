/*
 * Drives the lightning power-up as a tick-counting state machine, one tick per Execute. While
 * idle, it looks for LightningStrikePowerUp entities; on finding one it sets POWERUP, destroys the
 * request, takes a shuffled snapshot of the enemies and sizes the sequence to their count. While
 * animating, it stops the hero's attack animation 10 ticks before the end. At the end it returns
 * every pooled particle, restores WAITING_INPUT and re-enables the power-up buttons. Initialize
 * must run before a strike, because it creates the particle list and finds the hero Animator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using BrataRen.Framework.Context;
using BrataRen.Framework.SceneAttach;
using UnityEngine;

namespace BrataRen.ALDATIA {
    /// <summary>
    /// Runs a tick-based lightning strike: each enemy gets a bolt, then a hit effect, then damage,
    /// staggered by tickBtwLightnings.
    /// </summary>
    public class LightningStrikePowerUpSystem : ISetPool, IExecuteSystem, IInitializeSystem {
        #region Member variables
        private Pool pool;
        #endregion

        /// <summary>
        /// Recomputed from the enemy count each time a strike starts.
        /// </summary>
        private int tickForAnimation = 85;
        /// <summary>
        /// Ticks between pipeline steps; it must be positive because ticks are divided by it and
        /// taken modulo it.
        /// </summary>
        public int tickBtwLightnings = 3;

        private int tick;

        private GameData game;
        private Animator heroAnim;
		private GameObject lightning1;
		private GameObject lightning2;

		/// <summary>
		/// True from consuming a request until tick reaches tickForAnimation; no new requests are
		/// read meanwhile.
		/// </summary>
		private bool isAnimating;

        /// <summary>
        /// Holds every bolt and hit effect spawned in one strike until the strike ends.
        /// </summary>
        public List<GameObject> particles;
		/// <summary>
		/// Shuffled snapshot taken when the strike starts, so enemies spawned later are not hit.
		/// </summary>
		public List<Entity> enemyList;

        #region IInitializeSystem implementation
        public void Initialize () {
            particles = new List<GameObject>();
			this.game = (GameData)Context.GetInstance().GetData("game_context", "game_data");
            this.heroAnim = GameObject.FindGameObjectWithTag("Hero").GetComponent<Animator> ();
        }
        #endregion

        #region ISetPool implementation
        public void SetPool (Pool pool) {
            this.pool = pool;
        }
        #endregion

		#region IExecuteSystem implementation
		public void Execute () {
			if (!isAnimating) {
				var matches = pool.GetGroup (GameMatcher.LightningStrikePowerUp).GetEntities ();
				// Each extra request in the same frame takes a fresh snapshot and plays the sound
				// again; only the last snapshot and length remain.
				foreach (var match in matches) {
					pool.ReplaceGameStatus(GameStatus.POWERUP);
					isAnimating = true;
					pool.DestroyEntity (match);
					enemyList = new List<Entity> (pool.GetGroup (GameMatcher.Enemy).GetEntities ());
					Util.Shuffle (enemyList);
                    // With 4 enemies and spacing 3 this is 5 + 12 + 20 = 37 ticks, and the hero's
                    // Attack flag clears at tick 27; with no enemies, 25 ticks pass with no
                    // strikes.
                    tickForAnimation = 5 + tickBtwLightnings * enemyList.Count + 20;
                    GameServices.GetAudioService().PlayEffect("lightningstrike");
				}
			} else {
				tick++;

				// tick is reset to 0 here, so the next strike counts from the start.
				if (tick == tickForAnimation) {
                    pool.ReplaceGameStatus(GameStatus.WAITING_INPUT);
					tick = 0;
					isAnimating = false;
					ReturnParticles ();
                    UiUtils.EnablePowerUpButtons();
				} else if (tick == tickForAnimation - 10) {
					FinishLightningStrikeAnimation();
				}

                if (tick >= 5) {
                    // With spacing 3: tick 6 gives index 0 and bolts enemy 0; tick 9 gives index
                    // 1, bolting enemy 1 and showing the hit on enemy 0; tick 12 gives index 2 and
                    // also damages enemy 0.
                    int index = (tick - 5) / tickBtwLightnings;
                    // Steps fire only on ticks that are multiples of tickBtwLightnings; with a
                    // value of 3, ticks 6, 9, 12.
                    if (index < enemyList.Count && tick % tickBtwLightnings == 0) {
                        AnimateBigLightningStrike (enemyList [index]);
                    } 
                    
                    // The hit effect lags the bolt by one step and damage lags it by two, so the
                    // bounds Count+1 and Count+2 let these trailing steps run after the bolts
                    // stop; with 4 enemies the last damage lands at tick 21.
                    if (index < enemyList.Count + 1 && tick % tickBtwLightnings == 0 && index >= 1) {
                        PerformLightningStrikeDamageAnimation (enemyList [index - 1]);
                    } 

                    if (index < enemyList.Count + 2 && tick % tickBtwLightnings == 0 && index >= 2) {
                        PerformLightningStrike (enemyList [index - 2]);
                    }
                }
			}
		}
		#endregion

		private void AnimateBigLightningStrike (Entity enemy) {
			var particle = ObjectPool.GetInstance().GetObject ("lightning3");
			// The bolt starts 1 unit right of and 2 units above the commander position stored in
			// game data.
			var source = new Vector3 (game.player.commander.position.x + 1, game.player.commander.position.y + 2, 0);
			var target = enemy.view.controller.position;
            particles.Add(particle);
			particle.transform.position = (source + target) / 2;
			// The sprite sits midway between source and target and is stretched to their distance
			// / 8.5, with x narrowed to 70%; a distance of 17 gives a scale of (1.4, 2, 2).
			var bigScale = Vector3.one / 8.5f * Vector3.Magnitude(source - enemy.view.controller.position);
			particle.transform.localScale = new Vector3(bigScale.x * 7f / 10, bigScale.y, bigScale.z);
			// Atan2 gives the source-to-target angle in degrees, and subtracting 90 turns the
			// sprite's up axis along that line.
			particle.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Atan2(target.y - source.y, target.x - source.x) * 180 / Mathf.PI - 90);
			particle.SetActive(true);
		}

		private void PerformLightningStrikeDamageAnimation (Entity enemy) {
			var particle = ObjectPool.GetInstance().GetObject ("lightning4");
			particle.transform.position = enemy.view.controller.position;
            if (enemy.enemy.data.type.Equals("superstrong")) {
                // Superstrong enemies get scale 2.8; all others get 1.4.
                particle.transform.localScale = Vector3.one * 4f * 0.7f;
            } else {
                particle.transform.localScale = Vector3.one * 2f * 0.7f;
            }
			particle.gameObject.SetActive(true);
            enemy.view.controller.gameObject.GetComponent<EnemyViewController>().AnimateDamage();
            particles.Add(particle);
		}

        private void PerformLightningStrike (Entity enemy) {
            // The damage amount comes from the current stage and goes through the enemy's health
            // component.
            enemy.health.ApplyDamage (new Damage (StageUtils.GetLightningStrikeDamage()));
        }

        private void PerformBigLightningStrike () {
            var enemies = pool.GetGroup (GameMatcher.Enemy).GetEntities ();
            if (enemies.Length > 0) {
                foreach (var enemy in enemies) {
                    AnimateBigLightningStrike (enemy);
                }
            }
        }

		private void StartLightningStrikeAnimation () {
			lightning1 = ObjectPool.GetInstance().GetObject ("lightning1");
			lightning2 = ObjectPool.GetInstance().GetObject ("lightning2");
			heroAnim.SetBool ("Attack", true);
			lightning1.transform.position = new Vector3(3.39f, -12.15f);
			lightning2.transform.position = new Vector3(game.player.commander.position.x + 0.3f, game.player.commander.position.y + 1.2f, 0f);
			LeanTween.move (lightning1, lightning2.transform.position, 1f);
			lightning1.gameObject.SetActive(true);
			lightning2.gameObject.SetActive(true);
		}

		private void FinishLightningStrikeAnimation () {
			heroAnim.SetBool ("Attack", false);
		}

        private void ReturnParticles () {
            foreach (var particle in particles) {
                ObjectPool.GetInstance().ReturnObject (particle);
            }
            // Clearing after the returns keeps the next strike from returning the same objects
            // again.
            particles.Clear ();
        }
    }
}
