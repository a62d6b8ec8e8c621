/*
 * Tracks per-stage statistics on game.world.stage: the Add, Increase and Set methods accumulate
 * counters, totals, hero usage and power-up usage during play, and the matching getters read them
 * back. The game property fetches the game data from the framework context on each access, so
 * every call works on whatever stage object is current at that moment. Chest and key flags are
 * kept the same way, and a dropped chest can be topped up with earned and still-obtainable gold
 * before it is handed to PlayerUtils. Power-up damage values are derived from current enemy
 * health.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using BrataRen.DataBinding.Core;

namespace BrataRen.ALDATIA {
    public static class StageUtils
    {
		/// <summary>
		/// Fetched by the "game_context" and "game_data" keys and cast on every read, with no
		/// caching; an object of another type makes the cast throw InvalidCastException.
		/// </summary>
		static GameData game {
			get {
				return (GameData) BrataRen.Framework.Context.Context.GetInstance().GetData("game_context", "game_data");
			}
		}

		static Context uiContext {
			get {
				return ContextManager.Inst["ui"];
			}
		}

		/// <summary>
		/// Returns 0 when no attacks are recorded, because Enumerable.Average throws on an empty
		/// sequence.
		/// </summary>
		public static float GetAverageAttackDuration() {
			if (game.world.stage.attackDurations.Count == 0) {
				return 0f;
			}
			return game.world.stage.attackDurations.Average();
		}

		/// <summary>
		/// Same guard as above: Max also throws on an empty sequence.
		/// </summary>
		public static float GetMaxAttackDuration() {
			if (game.world.stage.attackDurations.Count == 0) {
				return 0f;
			}
			return game.world.stage.attackDurations.Max();
		}

		public static float GetStageTimeElapsed() {
			return game.world.stage.duration;
		}

		public static int GetLastWavePlayed() {
			return game.world.stage.currentWaveIndex;
		}

		public static int GetStage() {
			return game.world.stage.level;
		}

		public static int GetStageIndex() {
			return game.world.stage.index;
		}

		public static int GetAttackCount() {
			return game.world.stage.attackCount;
		}

		public static int GetHitCount() {
			return game.world.stage.hitCount;
		}

		public static int GetFastForwardUsed() {
			return game.world.stage.fastForwardUsed;
		}

		public static int GetCancelAttackUsed() {
			return game.world.stage.cancelAttackUsed;
		}

		public static int GetGoldEarned() {
			return game.world.stage.goldEarned;
		}

		public static int GetDiamondEarned() {
			return game.world.stage.diamondEarned;
		}

		public static int GetXpEarned() {
			return game.world.stage.xpEarned;
		}

		public static int GetGoldSpend() {
			return game.world.stage.goldSpent;
		}

		public static int GetDamageTaken() {
			return game.world.stage.damageTaken;
		}

		public static int GetDamageDealt() {
			return game.world.stage.damageDealt;
		}

		public static int GetEnemyKilled() {
			return game.world.stage.enemiesKilled;
		}

		public static int GetInitialArmyDamage() {
			return game.world.stage.initialTotalUnitDamage;
		}

		/// <summary>
		/// Reads live army damage from PlayerUtils rather than from stage data, so it reflects the
		/// army as it is now, alongside the value stored by SetInitialArmyDamage.
		/// </summary>
		public static int GetFinalArmyDamage() {
			return PlayerUtils.GetTotalArmyDamage();
		}

		public static int GetCommanderHealth() {
			return game.world.stage.commanderHealth;
		}

		public static Dictionary<string, int> GetUsedPowerUps() {
			return game.world.stage.powerUpCounts;
		}

		public static Dictionary<string, HeroUsageData> GetUsedHeroes() {
			return game.world.stage.heroUsage;
		}

		public static int GetDeathWave() {
			return game.world.stage.deathWave;
		}

		/// <summary>
		/// Estimates the gold still obtainable in the stage. Stages above NUMBER_OF_FIXED_STAGES
		/// price each remaining wave as one enemy type's reward times the mean of that type's min
		/// and max count. Super-strong spawn waves take precedence over strong ones, and all other
		/// waves count as standard. Fixed stages instead walk the waves table from the current wave
		/// on, adding one reward per enemy cell.
		/// </summary>
		public static int GetPossibleGold() {
			float possibleGold = 0f;
			if (game.world.stage.level > Constants.NUMBER_OF_FIXED_STAGES) {
				for (int i = game.world.stage.currentWaveIndex + 1; i <= game.world.stage.waveCount; i++) {
					if (game.world.stage.waveCount - 1 == i) {
						continue;
					}
					if (game.world.stage.superStrongEnemySpawnWaves.Contains(i)) {
						// Dividing by 2f keeps the fraction: a reward of 10 with counts 3 and 6
						// adds 10 × 4.5 = 45, not 40.
						possibleGold += EnemyFactory.GetEnemiesByTypeMap()["superstrong"].currencyReward * ((game.world.stage.enemyCounts["superstrong"].max + game.world.stage.enemyCounts["superstrong"].min) / 2f);
					} else if (game.world.stage.strongEnemySpawnWaves.Contains(i)) {
						possibleGold += EnemyFactory.GetEnemiesByTypeMap()["strong"].currencyReward * ((game.world.stage.enemyCounts["strong"].max + game.world.stage.enemyCounts["strong"].min) / 2f);
					} else {
						possibleGold += EnemyFactory.GetEnemiesByTypeMap()["standard"].currencyReward * ((game.world.stage.enemyCounts["standard"].max + game.world.stage.enemyCounts["standard"].min) / 2f);
					}
				}
			} else {
				for (int i = game.world.stage.currentWaveIndex; i < game.world.stage.waves.GetLength(0); i++) {
					// Each wave row has six slots; codes other than 1, 2 and 3 add nothing.
					for (int j = 0; j < 6; j++) {
						switch (game.world.stage.waves[i, j]) {
						case 1:
							possibleGold += EnemyFactory.GetEnemiesByTypeMap()["standard"].currencyReward;
							break;
						case 2:
							possibleGold += EnemyFactory.GetEnemiesByTypeMap()["strong"].currencyReward;
							break;
						case 3:
							possibleGold += EnemyFactory.GetEnemiesByTypeMap()["superstrong"].currencyReward;
							break;
						default:
							break;
						}
					}
				}
			}
			// Rounds the float total once, at the end; Mathf.RoundToInt sends halves to the even
			// number, so 44.5 gives 44.
			return Mathf.RoundToInt(possibleGold);
		}

		public static bool IsChestDropped() {
			return game.world.stage.isChestDropped;
		}

		public static void AddAttackDuration(float duration) {
			game.world.stage.attackDurations.Add(duration);
		}

		public static void AddStageTimeElapsed(float deltaTime) {
			game.world.stage.duration += deltaTime;
		}

		public static void IncreaseAttackCount() {
			game.world.stage.attackCount++;
		}

		public static void IncreaseHitCount() {
			game.world.stage.hitCount++;
		}

		public static void IncreaseFastForwardUsed() {
			game.world.stage.fastForwardUsed++;
		}

		public static void IncreaseCancelAttackUsed() {
			game.world.stage.cancelAttackUsed++;
		}

		public static void AddGoldEarned(int amount) {
			game.world.stage.goldEarned += amount;
		}

		public static void AddDiamondEarned(int amount) {
			game.world.stage.diamondEarned += amount;
		}

		public static void AddXpEarned(int amount) {
			game.world.stage.xpEarned += amount;
		}

		public static void AddGoldSpend(int amount) {
			game.world.stage.goldSpent += amount;
		}

		public static void AddDamageTaken(int damage) {
			game.world.stage.damageTaken += damage;
		}

		public static void AddDamageDealt(int damage) {
			game.world.stage.damageDealt += damage;
		}

		public static void IncreaseEnemyKilled() {
			game.world.stage.enemiesKilled++;
		}

		public static void SetInitialArmyDamage(int damage) {
			game.world.stage.initialTotalUnitDamage = damage;
		}

		public static void SetCommanderHealth(int health) {
			game.world.stage.commanderHealth = health;
		}

		public static void SetDeathWave(int wave) {
			game.world.stage.deathWave = wave;
		}

		/// <summary>
		/// Adds a zero entry on first use so the increment never hits a missing key; two uses of
		/// one id leave a count of 2.
		/// </summary>
		public static void UsePowerUp(string spellId) {
			if (!game.world.stage.powerUpCounts.ContainsKey(spellId)) {
				game.world.stage.powerUpCounts.Add(spellId, 0);
			}
			game.world.stage.powerUpCounts[spellId]++;
		}

		/// <summary>
		/// The level is passed to HeroUsageData only when the hero's entry is first created; later
		/// calls leave the entry as it was.
		/// </summary>
		public static void UseHeroUnit(string heroId, int heroLevel) {
			if (!game.world.stage.heroUsage.ContainsKey(heroId)) {
				game.world.stage.heroUsage.Add(heroId, new HeroUsageData(heroLevel));
			}
			game.world.stage.heroUsage[heroId].moves++;
		}

		/// <summary>
		/// Uses the same lazy entry creation as UseHeroUnit; each call counts one hit and adds the
		/// damage, leaving moves unchanged.
		/// </summary>
		public static void GiveDamageWithHeroUnit(string heroId, int heroLevel, int damage) {
			if (!game.world.stage.heroUsage.ContainsKey(heroId)) {
				game.world.stage.heroUsage.Add(heroId, new HeroUsageData(heroLevel));
			}
			game.world.stage.heroUsage[heroId].hits++;
			game.world.stage.heroUsage[heroId].damage += damage;
		}

		public static int GetChestWave() {
			return game.world.stage.chestWave;
		}

		/// <summary>
		/// Replaces any earlier chest; the other chest methods read chest.Value only after checking
		/// the flag set here.
		/// </summary>
		public static void DropChest(int softCurrency, int hardCurrency, int earnedStage) {
			game.world.stage.isChestDropped = true;
			game.world.stage.chest = new ChestData {
				softCurrency = softCurrency,
				hardCurrency = hardCurrency,
				earnedStage = earnedStage
			};
		}

		/// <summary>
		/// ChestData is rebuilt whole because chest.Value returns a copy that can't be edited in
		/// place. Soft currency grows by the reward, the gold earned so far and GetPossibleGold:
		/// chest 100, reward 20, earned 50 and possible 30 give 200.
		/// </summary>
		public static void AddSoftCurrencyToChest(int liveEnemyReward) {
			if (StageUtils.IsChestDropped()) {
				game.world.stage.chest = new ChestData {
					softCurrency = game.world.stage.chest.Value.softCurrency + liveEnemyReward + StageUtils.GetGoldEarned() + StageUtils.GetPossibleGold(),
					hardCurrency = game.world.stage.chest.Value.hardCurrency,
					earnedStage = game.world.stage.chest.Value.earnedStage
				};
			}
		}

		public static void RewardChest() {
			if (StageUtils.IsChestDropped()) {
				PlayerUtils.GiveStageChest(game.world.stage.chest.Value, true);
			}
		}

		public static bool IsKeyDropped() {
			return game.world.stage.isKeyDropped;
		}

		public static bool IsKeyAnimationFinished() {
			return game.world.stage.isKeyAnimationFinished;
		}

		public static void KeyAnimationFinished() {
			game.world.stage.isKeyAnimationFinished = true;
		}

		public static void GiveKey() {
			game.world.stage.isKeyDropped = true;
		}

		/// <summary>
		/// Half a strong enemy's health rounded up, but at least a standard enemy's health: strong
		/// 15 and standard 10 give max(8, 10) = 10.
		/// </summary>
		public static int GetMeteorStrikeDamage() {
			int strong = PlayerUtils.GetEnemyTypeHealth("strong");
			int standard = PlayerUtils.GetEnemyTypeHealth("standard");
			int damage = Mathf.CeilToInt(strong * 0.5f);
			if (damage < standard) {
				damage = standard;
			}
			return damage;
		}

		/// <summary>
		/// One third of standard health, rounded up: 10 gives 4.
		/// </summary>
		public static int GetLightningStrikeDamage() {
			int standard = PlayerUtils.GetEnemyTypeHealth("standard");
			int damage = Mathf.CeilToInt(standard / 3f);
			return damage;
		}
    }
}
