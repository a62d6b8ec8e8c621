using System.Collections.Generic;

namespace BrataRen.ALDATIA
{
    /// <summary>
    /// An enemy archetype from Data/enemies. A struct, so EnemyFactory scales a copy of the cached
    /// entry for each spawn.
    /// </summary>
    public struct EnemyData
    {
        public string type;
        public int health;
        public Modifier[] healthModifiers;
        public Dictionary<string, int> healthOverrides;
        public int currencyReward;
        public Modifier[] currencyModifiers;
        public int xpReward;
        public float xpMultiplier;
        public int damage;
        public Size size;
        public string prefab;
        public bool hasShield;
        public float shieldProbability;
        public bool isRanged;
        public float rangedProbability;
    }
}
