namespace BrataRen.ALDATIA
{
    /// <summary>
    /// Soft is gold, Hard is diamonds.
    /// </summary>
    public enum Currency
    {
        Soft,
        Hard
    }
}
