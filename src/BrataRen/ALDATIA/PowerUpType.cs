namespace BrataRen.ALDATIA
{
    /// <summary>
    /// Cast to an index into the PowerUpFactory array.
    /// </summary>
    public enum PowerUpType
    {
        AUTO_AIM
    }
}
