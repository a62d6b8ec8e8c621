namespace BrataRen.ALDATIA
{
    /// <summary>
    /// Kind of pack, one per currency: gold or diamond.
    /// </summary>
    public enum PackType
    {
        GoldPack,
        DiamondPack
    }
}
