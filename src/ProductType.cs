/// <summary>
/// Integer product type IDs; only DiamondPack, valued 1, is defined.
/// </summary>
public static class ProductType {

  public const int DiamondPack = 1;
}
