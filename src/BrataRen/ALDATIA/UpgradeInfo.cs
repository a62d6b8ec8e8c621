namespace BrataRen.ALDATIA
{
    public enum UpgradeInfo
    {
        AVAILABLE,
        INSUFFICENT_CURRENCY,
        INSUFFICENT_LEVEL,
        MAX_LEVEL,
        NOT_YET_UNLOCKED,
        /// <summary>
        /// Another name for AVAILABLE, which UnitUtils.CanUpgradeHeroes tests for.
        /// </summary>
        CanUpgrade = AVAILABLE
    }
}
