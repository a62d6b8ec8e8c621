namespace BrataRen.ALDATIA
{
    /// <summary>
    /// Unit upgrade cost and limit, and the experience that unlocks new unit slots.
    /// </summary>
    public class BarracksData
    {
        public int currentTier;
        public int maxLevel;
        public int levelDiff;
        public int upgradeCostBase;
        public Modifier[] upgradeCostModifiers;
        public int maxUnits;
        public int unlockXPBase;
        public Modifier[] unlockXPModifiers;
    }

    public class ForgeData
    {
        public int currentTier;
        public int maxLevel;
        public int unitPower;
        public int unitPowerGainPerLevel;
        public int price;
        public int priceGainPerLevel;
    }

    /// <summary>
    /// health is the commander's health in a match.
    /// </summary>
    public class WallData
    {
        public int currentTier;
        public int maxLevel;
        public int health;
        public int healthPerLevel;
        public int price;
        public int priceGainPerLevel;
    }

    /// <summary>
    /// Each tier unlocks the heroes whose unlockLevel it reaches.
    /// </summary>
    public class MagicWellData
    {
        public int currentTier;
        public int maxLevel;
        public int price;
        public int priceGainPerLevel;
        public int unlockOnCommanderLevel;
        public int onboardLevelDiff;
    }
}
