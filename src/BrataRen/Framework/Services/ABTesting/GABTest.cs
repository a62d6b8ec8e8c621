namespace BrataRen.Framework.Services.ABTesting {
  /// <summary>
  /// The A/B test a user has entered: the test's key and the key of the variant given to them.
  /// </summary>
  public struct GABTest {
    public string testKey;
    public string variantKey;
  }
}
