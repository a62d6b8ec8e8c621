// Stand-in for the A/B-test server's client state: what the last answer of ConfigABTestProvider said.
using System.Collections.Generic;

namespace BrataRen.Framework.ConfigABTest {
  /// <summary>
  /// Until an answer arrives, no test runs and the config data is empty.
  /// </summary>
  public static class ConfigABTestUtil {
    static string testKey;
    static string variantKey;

    public static bool IsABTesting { get; private set; }

    public static Dictionary<string, object> ConfigData { get; private set; } = new Dictionary<string, object>();

    public static string GetABTestKey () {
      return testKey;
    }

    public static string GetABTestVariantKey () {
      return variantKey;
    }

    internal static void SetResult (bool isABTesting, Dictionary<string, object> configData, string abTestKey, string abTestVariantKey) {
      IsABTesting = isABTesting;
      ConfigData = configData;
      testKey = abTestKey;
      variantKey = abTestVariantKey;
    }
  }
}
