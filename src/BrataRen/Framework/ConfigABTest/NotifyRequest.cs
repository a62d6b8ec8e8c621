/*
 * Carries user, test and variant keys plus a status string.
 */
namespace BrataRen.Framework.ConfigABTest {
  public struct NotifyRequest {
    public string user_id;
    public string test_key;
    public string variant_key;
    public string status;
  }
}
