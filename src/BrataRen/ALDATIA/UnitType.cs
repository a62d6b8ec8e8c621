namespace BrataRen.ALDATIA
{
    /// <summary>
    /// Saved as an int in the player data, so the order must not change.
    /// </summary>
    public enum UnitType
    {
        Frontline,
        Backside
    }
}
