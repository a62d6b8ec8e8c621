/*
 * Pairs a variant key with its JSON payload as a Newtonsoft JObject.
 */
using Newtonsoft.Json.Linq;

namespace BrataRen.Framework.ConfigABTest {
  public struct Variant {
    public JObject data;
    public string key;
  }
}
