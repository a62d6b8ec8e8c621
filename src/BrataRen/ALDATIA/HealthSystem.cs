/*
 * Runs each frame in two phases. First it destroys every entity flagged Dead, returning its view
 * to the object pool and freeing its grid cells. Then it drains each health holder's queued
 * damages, clamping health at zero and updating statistics and feedback. Holders that reach zero
 * are flagged Dead, so they are destroyed on the next run. Commander damage is summed across the
 * run and shown as one floating number.
 */
using Entitas;
using UnityEngine;

namespace BrataRen.ALDATIA
{
    public class HealthSystem : IExecuteSystem, ISetPool
    {
        private Pool pool;
        private Group deadGroup;
        private Group healthGroup;
        /// <summary>
        /// Commander damage accumulated within one Execute; reset after the cleanup phase.
        /// </summary>
        private int totalDamage = 0;
        public void SetPool(Pool pool)
        {
            this.pool = pool;
            deadGroup = pool.GetGroup(GameMatcher.Dead);
            healthGroup = pool.GetGroup(GameMatcher.Health);
        }

        public void Execute()
        {
            // The array is taken before any entity is destroyed, so the loop works over a fixed
            // list.
            Entity[] garbage = deadGroup.GetEntities();

            foreach (Entity entity in garbage)
            {
                // Kill logic
                Vector3 pos = Vector3.zero;

                if (entity.hasView)
                {
                    pos = entity.view.controller.gameObject.transform.position;
                    // Resets the controller before its object goes back to the pool for reuse.
                    entity.view.controller.Reset();
                    ObjectPool.GetInstance().ReturnObject(entity.view.controller.gameObject);
                }

                if (entity.hasNode)
                {
                    // Frees the entity's grid cells so later falls and placements see them empty.
                    GridUtils.Remove(pool, entity);
                }

                pool.DestroyEntity(entity);
            }

            totalDamage = 0;

            Entity[] healthHolders = healthGroup.GetEntities();

            foreach (Entity healthHolder in healthHolders)
            {
                HealthComponent healthComponent = healthHolder.health;

                foreach (Damage damage in healthComponent.pendingDamages)
                {
                    int prevHealth = healthComponent.value;
                    // The clamp keeps health at or above zero: 3 health with 5 damage leaves 0 and
                    // damageDealt 3, so statistics count only the damage actually taken.
                    int clampedValue = Mathf.Clamp(healthComponent.value - damage.value, 0, int.MaxValue);
                    int damageDealt = prevHealth - clampedValue;
                    healthComponent.value = clampedValue;

                    Vector3 pos = Vector3.zero;

                    if (healthHolder.hasView && healthHolder.hasEnemy)
                    {
                        pos = healthHolder.view.controller.gameObject.transform.position;
                        healthHolder.view.controller.gameObject.GetComponent<EnemyViewController>().PlayDamageAnimation(damageDealt);
                    }

                    if (healthHolder.isCommander)
                    {
                        // Summed over all commander damages this run for the single floating
                        // number at the end.
                        totalDamage += damageDealt;
                        StageUtils.AddDamageTaken(damageDealt);

                        StageUtils.SetCommanderHealth(clampedValue);
                        // Feedback
                        PlayerUtils.UpdateHealthContext(healthComponent.value);
                    }
                    else {
                        // Non-commander hits update the hit statistics, play the hit sound,
                        // animate the enemy and set the last-hit timer to its constant.
                        StageUtils.IncreaseHitCount();
                        StageUtils.AddDamageDealt(damageDealt);
                        GameServices.GetAudioService()
                            .PlayEffect("enemyhit");
                        healthHolder.view.controller.gameObject.GetComponent<EnemyViewController>().AnimateDamage();
                        pool.lastHit.time = Constants.LAST_HIT_TIME;
                    }

                    // The isDead check stops a second kill credit for an already-flagged entity.
                    // The commander is flagged Dead too, but without kill rewards.
                    if (healthComponent.value <= 0 && !healthHolder.isDead)
                    {

                        if (!healthHolder.isCommander)
                        {
                            StageUtils.IncreaseEnemyKilled();

                            if (!healthHolder.carriesChest) {
                                if (healthHolder.enemy.data.type == "superstrong")
                                {
                                    GameServices.GetAudioService()
                                    .PlayEffect("bosskill");
                                }
                                else
                                {
                                    GameServices.GetAudioService()
                                    .PlayEffect("enemydestroyed");
                                }
                            }
                            

                            // Commander earns xp by killing enemies
                            PlayerUtils.GainExperience(healthHolder.enemy.data.xpReward, false);

                            // At most one level is advanced per kill here.
                            if (PlayerUtils.CanAdvanceLevel())
                            {
                                PlayerUtils.AdvanceLevel();
                                GameServices.GetDB().SetBool("hasleveledup", true, true);
                                AnalyticsUtils.SendLevelUpEvent(PlayerUtils.GetCommanderLevel());
                            }

                            EnemyKillAnimations(healthHolder, pos);

                            if (healthHolder.carriesChest)
                            {
                                // A separate marker entity records that a chest dropped.
                                pool.CreateEntity().IsChestDropped(true);
                            }
                        }

                        healthHolder.isDead = true;
                        // Stops applying further queued damages to a dead entity; the Clear below
                        // still drops them.
                        break;
                    }
                }

                healthComponent.pendingDamages.Clear();
            }

            if(totalDamage > 0)
            {
                // One floating "-N" for all commander damage this run; e.g. hits of 4 and 6 show
                // -10.
                FloatingTextManager.CreateFloatingText("-" + totalDamage, new Vector3(0, -12f, 0), 0.75f, 320, 1.5f, new Vector2(350f, 200f), Color.red, 100, TextAnchor.MiddleCenter);
            }
        }

        /// <summary>
        /// Credits gold and xp for the kill, then plays a pooled particle at the enemy's view. It
        /// is scaled 6 for superstrong and 3 otherwise, and returned after twice its duration.
        /// </summary>
        private void EnemyKillAnimations(Entity entity, Vector3 entityPos)
        {
            int xpReward = entity.enemy.data.xpReward;
            StageUtils.AddGoldEarned(entity.enemy.data.currencyReward);
            StageUtils.AddXpEarned(xpReward);

            GameObject go = ObjectPool.GetInstance().GetObject("destroy_enemy_particle");

            if (entity.enemy.data.type.Equals("superstrong"))
            {
                go.transform.localScale = Vector3.one * 6f;
                go.transform.GetChild(0).localScale = Vector3.one * 6f;
            }
            else
            {
                go.transform.localScale = Vector3.one * 3f;
                go.transform.GetChild(0).localScale = Vector3.one * 3f;
            }

            float duration = go.GetComponent<ParticleSystem>().main.duration;


            go.transform.position = entity.view.controller.position;

            go.SetActive(true);
            Util.DelayedCall(duration*2f, () =>
            {
                ObjectPool.GetInstance().ReturnObject(go);
            });
        }
    }
}
