/// <summary>
/// Index, name and type tables for the single Meta component, read by Pools.CreateMetaPool and
/// MetaMatcher.
/// </summary>
public static class MetaComponentIds {
    public const int Gold = 0;

    public const int TotalComponents = 1;

    public static readonly string[] componentNames = {
        "Gold"
    };

    public static readonly System.Type[] componentTypes = {
        typeof(BrataRen.ALDATIA.GoldComponent)
    };
}
