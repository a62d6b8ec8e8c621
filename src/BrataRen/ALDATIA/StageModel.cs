using System.Collections.Generic;

namespace BrataRen.ALDATIA
{
    /// <summary>
    /// One stage. The wave plan comes from Data/stage (and, for stages 1 to 10, the fixed waves);
    /// the rest holds the running stage's state and statistics.
    /// </summary>
    public class StageData
    {
        public int waveCount;
        public int chestWave;
        public float strongSpawnChance;
        public int[] strongEnemySpawnWaves;
        public int[] superStrongEnemySpawnWaves;
        public Dictionary<string, Range> enemyCounts;

        public int[,] waves;
        public int level;
        public int index;
        public int currentWaveIndex;
        public int shieldedEnemyStartLevel;
        public int rangedEnemyStartLevel;

        /// <summary>
        /// The running totals below start at zero in each new StageData.
        /// </summary>
        public int goldEarned;
        public int diamondEarned;
        public int xpEarned;
        public int goldSpent;
        public int attackCount;
        public int hitCount;
        public int fastForwardUsed;
        public int cancelAttackUsed;
        public int damageTaken;
        public int damageDealt;
        public int enemiesKilled;
        public int initialTotalUnitDamage;
        public int commanderHealth;
        public int deathWave;
        public float duration;
        /// <summary>
        /// Holds every attack duration, not a running sum.
        /// </summary>
        public List<float> attackDurations;
        public Dictionary<string, int> powerUpCounts;
        public Dictionary<string, HeroUsageData> heroUsage;

        /// <summary>
        /// Nullable struct: check HasValue before reading the chest.
        /// </summary>
        public ChestData? chest;
        public bool isChestDropped;
        public bool isKeyDropped;
        public bool isKeyAnimationFinished;
    }
}
