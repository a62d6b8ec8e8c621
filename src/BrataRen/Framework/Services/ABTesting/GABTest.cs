namespace BrataRen.Framework.Services.ABTesting {
  /// <summary>
  /// The A/B test a user has entered, as IABTesting names it; nothing implements IABTesting, so no
  /// member is called.
  /// </summary>
  public struct GABTest {
  }
}
