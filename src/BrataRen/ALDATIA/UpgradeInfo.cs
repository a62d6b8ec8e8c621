/*
 * Names the states an upgrade check can report, from available to locked.
 */
namespace BrataRen.ALDATIA
{
    public enum UpgradeInfo
    {
        AVAILABLE,
        INSUFFICENT_CURRENCY,
        INSUFFICENT_LEVEL,
        MAX_LEVEL,
        NOT_YET_UNLOCKED
    }
}
