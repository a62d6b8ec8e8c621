/*
 * When the game status becomes enemies advancing, this moves every enemy down one grid row and
 * then hands control to the attack phase. If no enemies remain, it switches straight to attacking,
 * or ends the stage once the wave index reaches the wave count. The grid is updated at once for
 * each enemy, but its view is tweened over 0.2 s. The tween callbacks apply wall hits, warnings
 * and the chest sound, and change the status. Tutorial entities are created synchronously, from
 * flags gathered during the move.
 */
using System;
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using BrataRen.Framework.Services.AudioService;

namespace BrataRen.ALDATIA
{
    public class FallSystem : IReactiveSystem, ISetPool
    {
        

        /// <summary>
        /// Pool supplied through SetPool; Execute reads it for groups, the grid and the commander.
        /// </summary>
        Pool pool;

        public void SetPool(Pool pool)
        {
            this.pool = pool;
        }

        public TriggerOnEvent trigger
        {
            get
            {
                return GameMatcher.GameStatus.OnEntityAdded();
            }
        }

        public void Execute(List<Entity> entities)
        {
            foreach (var gameStatusEntity in entities)
            {
                if (gameStatusEntity.gameStatus.value.Equals(GameStatus.ENEMIES_ADVANCING))
                {
                    // With no enemies on the board there is nothing to fall, so either the stage
                    // ends or play moves on to attacking.
                    if (pool.GetGroup(GameMatcher.Enemy).count == 0)
                    {
                            StageData data = PlayerUtils.GetGame().world.stage;
                            // For example, waveCount 5 with currentWaveIndex 5 ends the stage; at
                            // index 4 the status moves to attacking.
                            if (data.currentWaveIndex >= data.waveCount)
                            {
                                gameStatusEntity.ReplaceGameStatus(GameStatus.STAGE_ENDED);
                                // Returning ends Execute, so nothing below runs for this step.
                                return;
                            }
                            
                        gameStatusEntity.ReplaceGameStatus(GameStatus.ENEMIES_ATTACKING);
                        return;
                    }
                    #region Logic
                    GridComponent grid = pool.grid;
                    // Flags gathered while moving enemies, read by the tutorial block after the
                    // loop.
                    String nextType = string.Empty;
                    bool warningRowClear = true;
                    bool hitWallWithChest = false;
                    int totalDamageToBeApplied = 0;
                    bool chestNearWall = false;
                    // A single variable captured by every callback of this run, and false again on
                    // each new Execute.
                    bool attackPhaseStarted = false;
                    // Rows are scanned bottom first so the row below an enemy is already vacated
                    // when it moves. An enemy moved into row i+1 is not met again, because that
                    // row was scanned earlier.
                    for (int i = grid.size.height - 1; i >= 0; i--)
                    {
                        // The enter sound plays once per fall, on the first row scanned.
                        if(i == grid.size.height - 1)
                        {
                            GameServices.GetAudioService()
                            .PlayEffect("enemyenter");
                        }

                        for (int j = 0; j < grid.size.width; j++)
                        {
                            Entity enemy = grid.nodes[j, i];

                            if (enemy == null) continue;

                            NodeComponent node = enemy.node;
                            // A multi-cell enemy appears in several cells; only the cell matching
                            // its origin moves it, so it falls once.
                            if (node.origin.x != j || node.origin.y != i) continue;

                            // Fall
                            EnemyComponent enemyComponent = enemy.enemy;
                            Index newOrigin = new Index(j, i + 1);
                            // Remove comes first so CanPlace does not see the enemy's own cells as
                            // occupied; for a 1-wide, 2-tall enemy, the new origin overlaps its
                            // old lower cell.
                            GridUtils.Remove(pool, enemy);
                            GridUtils.Place(pool, enemy, newOrigin, enemyComponent.data.size);

                            // These tests use the enemy's lowest covered row after the move:
                            // height-3 flags a chest near the wall, height-2 the warning row,
                            // height-1 the wall, and 1 a fresh entry.
                            bool hitFewLinesTop = GridUtils.GetBottomIndexY(enemy) == grid.size.height - 3;


                            bool warningLine = GridUtils.GetBottomIndexY(enemy) == grid.size.height - 2;
                            bool hitsWall = GridUtils.GetBottomIndexY(enemy) == grid.size.height - 1;

                            bool newEntry = GridUtils.GetBottomIndexY(enemy) == 1;

                            if(hitFewLinesTop && enemy.carriesChest)
                            {
                                chestNearWall = true;
                            }

                            if (warningLine && enemy.hasEnemy)
                            {
                                nextType = enemy.enemy.data.type;
                                // warningRowClear starts true and turns false only when a non-chest
                                // enemy reaches the warning row; the tutorial block below runs
                                // only in that case.
                                if (!enemy.carriesChest)
                                {
                                    warningRowClear = false;
                                }
                                    
                            }

                            // This is a synchronous tally for the tutorial check after the loop;
                            // the actual damage is queued in the callback.
                            if (hitsWall)
                            {
                                if (enemy.carriesChest)
                                {
                                    hitWallWithChest = true;
                                }
                                else
                                {

                                    totalDamageToBeApplied += enemyComponent.data.damage;
                                }
                            }
                            

                            // Compute new position
                            Vector3 newPosition = GridSystem.GetWorldGridPosition(node.indices);
                            // Everything inside runs after the 0.2 s move, once per moved enemy;
                            // the first one to finish starts the attack phase, once per step.
                            LeanTween.moveY(enemy.view.controller.gameObject, newPosition.y, 0.2f).setOnComplete(() =>
                            {
                                // A wall hit gives the key and updates the chest UI for a chest
                                // carrier; otherwise it queues the enemy's damage on the
                                // commander. Either way it grants xp and gold, plays the impact,
                                // records the wave on the commander, and flags the enemy Dead for
                                // HealthSystem to destroy.
                                if (hitsWall)
                                {
                                    if (enemy.carriesChest)
                                    {
                                        StageUtils.GiveKey();
                                        UiUtils.UpdateChestStatus(false);
                                    }
                                    else
                                    {
                                        pool.commanderEntity.health.ApplyDamage(new Damage(enemyComponent.data.damage));
                                        totalDamageToBeApplied += enemyComponent.data.damage;
                                    }
                                    StageUtils.AddXpEarned(enemyComponent.data.xpReward);
                                    StageUtils.AddGoldEarned(enemyComponent.data.currencyReward);
                                    EnemyHitsWallAnimation(enemy);
                                    pool.commanderEntity.ReplaceHitWave(enemy.wave.value);
                                    enemy.isDead = true;
                                }

                                if (warningLine && enemy.hasEnemy)
                                {
                                    // Floating yellow "Warning!" just above an enemy that reached
                                    // the warning row.
                                    FloatingTextManager.CreateFloatingText("Warning!", enemy.view.controller.gameObject.transform.position + new Vector3(0, 0.25f, 0), 1.5f,
                                                                            40, 1.2f, new Vector2(180, 180), Color.yellow, 30, TextAnchor.MiddleCenter);
                                    
                                }

                                if (newEntry && enemy.carriesChest)
                                {
                                    GameServices.GetAudioService()
                                    .PlayEffect("chestappear");
                                        
                                }

                                if (attackPhaseStarted) return;
                                attackPhaseStarted = true;
                                if (StageUtils.GetLastWavePlayed() == 3)
                                {
                                    TutorialController.context.AddTrigger("enemy_spawn_tutorial");
                                }

                                // The status changes only when a move finishes, not when the loop
                                // ends.
                                gameStatusEntity.ReplaceGameStatus(GameStatus.ENEMIES_ATTACKING);
                            });
                            
                        }
                        
                    }
                    #endregion

                    #region Tutorials
                    // nextType holds the type of the last enemy scanned on the warning row,
                    // whether it carries a chest or not.
                    if (!warningRowClear)
                    {
                        string tutorial = string.Empty;
                        switch (nextType)
                        {
                            case "standard":
                                tutorial = "standard_enemy_about_to_attack";
                                break;
                            case "strong":
                                tutorial = "strong_enemy_about_to_attack";
                                break;
                            case "superstrong":
                                tutorial = "super_strong_enemy_about_to_attack";
                                break;
                        }

                        // Types other than the three above map to no tutorial.
                        if (!tutorial.Equals(string.Empty))
                        {
                            pool.CreateEntity().AddTutorial(tutorial);
                        }
                       
                    }

                    // Example: 8 tallied wall damage against 20 commander health creates the
                    // tutorial; 20 against 20 does not.
                    if(hitWallWithChest && (totalDamageToBeApplied < pool.commanderEntity.health.value))
                    {
                        pool.CreateEntity().AddTutorial("chest_not_collected");
                    }

                    if (chestNearWall)
                    {
                        pool.CreateEntity().AddTutorial("chest_warning");
                    }

                    #endregion

                }
            }
        }

        /// <summary>
        /// Plays a pooled impact particle below the enemy's view and returns it after one particle
        /// duration. It is scaled 1.5 for superstrong, 1.2 for strong and 1 otherwise.
        /// </summary>
        private void EnemyHitsWallAnimation(Entity entity)
        {
            GameObject go = ObjectPool.GetInstance().GetObject("enemy_hit_wall_particle");
            GameServices.GetAudioService()
                    .PlayEffect("walldamage");
            if (entity.enemy.data.type.Equals("superstrong"))
            {
                go.transform.localScale = Vector3.one * 1.5f;
            }
            else if (entity.enemy.data.type.Equals("strong"))
            {
                go.transform.localScale = Vector3.one * 1.2f;
            }
            else
            {
                go.transform.localScale = Vector3.one;
            }

            float duration = go.GetComponent<ParticleSystem>().main.duration;
            // Offset 0.7 below the view position; the Vector2 cast drops z.
            go.transform.position = (Vector2)entity.view.controller.position - new Vector2(0f, 0.7f);
            go.transform.localEulerAngles = new Vector3(0, 0, 0);
            go.SetActive(true);
            Util.DelayedCall(duration, () =>
            {
                
                ObjectPool.GetInstance().ReturnObject(go);
            });
        }
    }
}
