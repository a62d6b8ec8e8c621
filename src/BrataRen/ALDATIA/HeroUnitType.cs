namespace BrataRen.ALDATIA
{
    /// <summary>
    /// Which of the two hero slots, frontline or backside, is meant.
    /// </summary>
    public enum HeroUnitType
    {
        Frontline,
        Backside
    }
}
