/*
 * Bundles two endpoint strings, app version, app and platform identifiers, and a RequestType
 * value.
 */
namespace BrataRen.Framework.ConfigABTest {
  public struct ConfigABTestConfig {
    public string configEP;
    public string abtestEP ;
    public string appVersion;
    public string appId;
    public string platformId;
    public RequestType requestType;
  }
}
