/*
 * Carries user, app, SDK version, app version and platform identifiers as strings.
 */
namespace BrataRen.Framework.ConfigABTest {
  public struct RegisterRequest {
    public string user_id;
    public string app_id;
    public string sdk_v;
    public string app_v;
    public string platform_id;
  }
}
