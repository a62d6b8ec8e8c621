/*
 * Drives the enemy side of each turn, reacting whenever a GameStatus is added. In
 * ENEMIES_ATTACKING, every live ranged enemy whose origin row is above 1 fires a shot at the
 * commander and the status moves to ENEMIES_ATTACK_OVER. On ENEMIES_SPAWNING the status moves to
 * ENEMIES_ADVANCING and, while waves remain, the wave advances and a row of enemies is placed at
 * row 0. Levels up to a fixed count read their rows from an authored wave table; later levels
 * choose type and count at random. Tutorial triggers fire the first time each notable enemy kind
 * appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using BrataRen.Framework.Context;
using BrataRen.Framework.Services.AudioService;
using UnityEngine;

namespace BrataRen.ALDATIA {
    public class EnemySystem : ISetPool, IReactiveSystem {
        Pool pool;
        /// <summary>
        /// Enemy and Ranged but not Dead; the pool keeps the group current, so enemies killed
        /// earlier in the turn do not fire.
        /// </summary>
        Group rangedEnemyGroup;
        
        /// <summary>
        /// Each flag lets its tutorial trigger fire only on the first spawn of that type per system
        /// instance.
        /// </summary>
        bool didSpawnStrongEnemy;
        bool didSpawnBoss;
        
        public void SetPool(Pool pool) {
            this.pool = pool;
            rangedEnemyGroup = pool.GetGroup(Matcher.AllOf(GameMatcher.Enemy, GameMatcher.Ranged).NoneOf(GameMatcher.Dead));
        }

        public void Execute(List<Entity> entities) {
            // The pool-wide status is read, so the attack runs once per Execute however many
            // entities triggered it.
            if (pool.gameStatus.value == GameStatus.ENEMIES_ATTACKING) {
                foreach (var entity in rangedEnemyGroup.GetEntities()) {
                    // Enemies at rows 0 and 1 do not fire.
                    if (entity.node.origin.y > 1) {
                        RangeAttack(entity);
                    }
                }
                
                // The status moves on at once while shots are still in flight; their damage lands
                // later in tween callbacks.
                pool.gameStatusEntity.ReplaceGameStatus(GameStatus.ENEMIES_ATTACK_OVER);
            }
            
            foreach (var entity in entities) {
                if (entity.gameStatus.value.Equals(GameStatus.ENEMIES_SPAWNING)) {
                    // ADVANCING is set before the wave check, so it happens even after the last
                    // wave.
                    entity.ReplaceGameStatus(GameStatus.ENEMIES_ADVANCING);
                    var gameData = (GameData) Context.GetInstance().GetData("game_context", "game_data");
                    // With waveCount 5, waves spawn while currentWaveIndex is 0 to 4; the fixed
                    // path reads row currentWaveIndex - 1 after AdvanceWave, so it relies on the
                    // index being one past the wave being spawned.
                    if (gameData.world.stage.currentWaveIndex < gameData.world.stage.waveCount) {
                        if (gameData.world.stage.currentWaveIndex == 0) {
                            // Checked before AdvanceWave, so it fires for the stage's first wave.
                            TutorialController.context.AddTrigger("first_wave_spawned");
                        }
                        
                        PlayerUtils.AdvanceWave();


                        if (gameData.world.stage.level <= Constants.NUMBER_OF_FIXED_STAGES) {
                            SpawnEnemiesForFixedLevel(gameData.world.stage);    
                        } else {
                            SpawnEnemies(gameData.world.stage);    
                        }
                        
                        
                    }
                }
            }
        }

        /// <summary>
        /// Places a random number of one enemy type in distinct random columns 0 to 5 of row 0.
        /// </summary>
        private void SpawnEnemies(StageData stage) {
            var spawningEnemyType = SelectSpawningEnemyType(stage);
            // A null type marks the wave just before a superstrong wave, which spawns nothing.
            if (string.IsNullOrEmpty(spawningEnemyType)) {
                return;
            }
            var amount = GetSpawnAmount(stage, spawningEnemyType);
            var availableIndices = new List<int>() {0, 1, 2, 3, 4, 5};
            // Chooses which enemy number carries the chest, used only on the chest wave; amount 4
            // gives one of 0 to 3.
            var chestCarrierIndex = UnityEngine.Random.Range(0, amount);
            for (int i = 0; i < amount; i++) {
                // Failed placements also use up a column, so if blocked columns plus the amount
                // exceed six, this throws.
                if (availableIndices.Count == 0) {
                    throw new InvalidOperationException("No available slots for new enemy!");
                }

                var data = EnemyFactory.CreateForStage(stage.level, spawningEnemyType);
                
                // A random remaining column is removed whether or not the enemy fits, so each
                // column is tried at most once.
                var xIndex = availableIndices[UnityEngine.Random.Range(0, availableIndices.Count)];
                availableIndices.Remove(xIndex);
                var index = new Index(xIndex, 0);
                if (GridUtils.CanPlace(pool, index, data.size)) {
                    CreateEnemy(stage, data, index, i == chestCarrierIndex && stage.currentWaveIndex == stage.chestWave);
                } else {
                    // Retries the same enemy number in another column, so the chest index still
                    // lands on a placed enemy.
                    i--;
                }                
            }

            // One type covers the whole wave, so a single check after the loop is enough.
            if (spawningEnemyType.Equals("strong") && !didSpawnStrongEnemy) {
                didSpawnStrongEnemy = true;
                TutorialController.context.AddTrigger("strong_enemy_spawned");

            }
            
            if (spawningEnemyType.Equals("superstrong") && !didSpawnBoss) {
                didSpawnBoss = true;
                TutorialController.context.AddTrigger("boss_spawned");
            }
        }
        
        /// <summary>
        /// Reads one row of the wave table, one cell per column: 0 empty, 1 standard, 2 strong, 3
        /// superstrong.
        /// </summary>
        private void SpawnEnemiesForFixedLevel(StageData stage) {
            
     
            var spawningEnemyType = string.Empty;
            var chestCarrierIndex = 0;

     
            
            // On the chest wave the carrier is a random filled column; row [0,1,0,2,0,0] gives
            // column 1 or 3.
            if (stage.currentWaveIndex == stage.chestWave) {
                var filledColumns = new List<int>();
                for (int i = 0; i < 6; i++) {
                    if (stage.waves[stage.currentWaveIndex - 1,i] != 0) {
                        filledColumns.Add(i);
                    }
                }
                // The chest row needs at least one non-zero cell; with none, indexing the empty
                // list throws.
                chestCarrierIndex = filledColumns[UnityEngine.Random.Range(0, filledColumns.Count)];
            }
            
            
            // Each filled cell spawns one enemy in its own column at row 0, with no CanPlace check
            // and no retry.
            for (int i = 0; i < 6; i++) {
                
                if (stage.waves[stage.currentWaveIndex - 1, i] == 1) {
                    spawningEnemyType = "standard";
                }
                
                else if(stage.waves[stage.currentWaveIndex - 1, i] == 2) {
                    spawningEnemyType = "strong";
                }
                
                else if(stage.waves[stage.currentWaveIndex - 1, i] == 3) {
                    spawningEnemyType = "superstrong";
                }
                
                else if(stage.waves[stage.currentWaveIndex - 1, i] == 0) {
                    continue;
                }
                
                Index index = new Index(i, 0);
                var data = EnemyFactory.CreateForStage(stage.level, spawningEnemyType);
                CreateEnemy(stage, data, index, i == chestCarrierIndex && stage.currentWaveIndex == stage.chestWave);
  
            }
            
            // spawningEnemyType holds the type of the last filled cell when this runs.
            if (spawningEnemyType.Equals("strong") && !didSpawnStrongEnemy) {
                didSpawnStrongEnemy = true;
                TutorialController.context.AddTrigger("strong_enemy_spawned");
            }
            
            if (spawningEnemyType.Equals("superstrong") && !didSpawnBoss) {
                didSpawnBoss = true;
                TutorialController.context.AddTrigger("boss_spawned");
            }
           
        }

        /// <summary>
        /// int Random.Range excludes its upper bound, hence max + 1: min 2 and max 4 give 2, 3 or
        /// 4.
        /// </summary>
        private int GetSpawnAmount(StageData stage, string spawningEnemyType) {
            var range = stage.enemyCounts[spawningEnemyType];
            return UnityEngine.Random.Range(range.min, range.max + 1);
        }

        /// <summary>
        /// Picks the wave type by priority: nothing just before a superstrong wave, superstrong on
        /// its wave, strong by chance on strong waves, otherwise standard.
        /// </summary>
        private string SelectSpawningEnemyType(StageData stage) {
            // With superstrong waves {5}, wave 4 returns null, so no enemies spawn the wave before
            // the boss.
            var isWaveBeforeSuperStrong = stage.superStrongEnemySpawnWaves.Select(i => i - 1).Contains(stage.currentWaveIndex);
            if (isWaveBeforeSuperStrong) {
                return null;
            }

            if (stage.superStrongEnemySpawnWaves.Contains(stage.currentWaveIndex)) {
                return "superstrong";
            }
            
            if (stage.strongEnemySpawnWaves.Contains(stage.currentWaveIndex)) {
                // A roll in [0, 100) below strongSpawnChance picks strong, so a chance of 30 gives
                // strong about 30% of the time.
                var probability = UnityEngine.Random.Range(0f, 100f);
                if (probability < stage.strongSpawnChance) {
                    return "strong";
                }
            }

            return "standard";
        }

        /// <summary>
        /// Builds the enemy entity, decides whether it is a chest carrier, shielded or ranged, sets
        /// its visual key and places it on the grid.
        /// </summary>
        private void CreateEnemy(StageData stage, EnemyData data, Index index, bool isChestCarrier) {
            var gameData = (GameData) Context.GetInstance().GetData("game_context", "game_data");
            var entity = pool.CreateEntity()
                .AddEnemy(data)
                .AddHealth(data.health, new List<Damage>())
                .AddNode(new Index(-1, -1), new Index[0])
                .AddEnemyHealthBarColor(EnemyVisualFactory.Instance.GetEnemyHealthBarColor(data.type))
                .AddPrefab(data.prefab)
                .AddWave(stage.currentWaveIndex);

            // A chest carrier never rolls shield or ranged and always gets the ChestEnemy visual.
            if (isChestCarrier) {
                entity.CarriesChest(true);
            } else {
                // Each trait needs the stage level to reach its start level, the enemy data to
                // allow it, and a roll under its probability out of 100.
                var shieldsAvailable = stage.level >= stage.shieldedEnemyStartLevel;
                var rangedAvailable = stage.level >= stage.rangedEnemyStartLevel;
                
                
                entity.isShield = shieldsAvailable && data.hasShield && UnityEngine.Random.Range(0, 100f) < data.shieldProbability;
                entity.isRanged = rangedAvailable && data.isRanged && UnityEngine.Random.Range(0, 100f) < data.rangedProbability;
                
                if (entity.isShield) {
                    TutorialController.context.AddTrigger("shielded_enemy_spawned");
                }
                if (entity.isRanged) {
                    TutorialController.context.AddTrigger("ranged_enemy_spawned");
                }
            }
            
            string key;
            if (isChestCarrier) {
                key = "ChestEnemy";
                TutorialController.context.AddTrigger("chest_spawned");
            } else {
                // The visual depends on wave, type and ranged, so isRanged must be set before this
                // line.
                key = EnemyVisualFactory.Instance.GetEnemyVisual(gameData.world.stage.currentWaveIndex, data.type, entity.isRanged);
            }
            
            entity.AddEnemyVisual(key, data.type);
            
            GridUtils.Place(pool, entity, index, data.size);
        }

        public TriggerOnEvent trigger { get { return GameMatcher.GameStatus.OnEntityAdded(); } }
        
        /// <summary>
        /// Fires a pooled Fire object from the enemy: it grows from zero scale, falls to y -9.2,
        /// and on landing damages the commander and plays a wall-hit effect.
        /// </summary>
        private void RangeAttack(Entity entity) {
            entity.view.controller.gameObject.GetComponent<EnemyViewController>().AnimateRangeAttack();
            
            var rangeHolder = ObjectPool.GetInstance().GetObject("Fire");
            rangeHolder.transform.position = entity.view.controller.position;
            rangeHolder.transform.localScale = Vector3.zero;
            rangeHolder.SetActive(true);
            
            GameServices.GetAudioService().PlayEffect("enemyfire");

            // Built now and captured by the callback, so the shot keeps its damage even if the
            // enemy dies before it lands.
            var damage = new Damage(entity.enemy.data.damage);

            // Scale starts at 0.3 s for 0.6 s; the fall starts at 0.6 s and lasts 1 s, so the shot
            // lands about 1.6 s after firing.
            Util.DelayedCall(0.3f, () => {
                LeanTween.scale(rangeHolder, Vector3.one, 0.6f);
            });
            
            Util.DelayedCall(0.6f, () => {
                LeanTween.moveY(rangeHolder, -9.2f, 1).setEase(LeanTweenType.easeInQuad).setOnComplete(() => {

                    // Without a commander the shot still returns to the pool but deals no damage.
                    if (pool.isCommander) {
                        pool.commanderEntity.health.ApplyDamage(damage);
                        EnemyHitsWallAnimation(rangeHolder.transform.position);
                    }
                    
                    ObjectPool.GetInstance().ReturnObject(rangeHolder);
                    
                });
            });
            
        }
        
        
        private void EnemyHitsWallAnimation(Vector3 pos)
        {
            var enemyWallHitParticle = ObjectPool.GetInstance().GetObject("enemy_hit_wall_particle");
            GameServices.GetAudioService().PlayEffect("walldamage");
            enemyWallHitParticle.transform.localScale = Vector3.one;
            var enemyWallHitParticleDuration = enemyWallHitParticle.GetComponent<ParticleSystem>().main.duration;
            // Subtracting (0, -1.2, 0) raises the effect 1.2 above the landing point: a landing at
            // y -9.2 puts it at -8.0.
            enemyWallHitParticle.transform.position  = pos - new Vector3(0, -1.2f, 0);
            
            enemyWallHitParticle.transform.localEulerAngles = new Vector3(0, 0, 0);
            enemyWallHitParticle.SetActive(true);
            
            // Returned after one main duration of its particle system.
            Util.DelayedCall(enemyWallHitParticleDuration, () => {
                ObjectPool.GetInstance().ReturnObject(enemyWallHitParticle);
            });
        }
    }
}
