/*
 * Holds one status string, the same shape as ActiveSuccessResponse.
 */
namespace BrataRen.Framework.ConfigABTest {
  public struct NotifySuccessResponse {
    public string status;
  }
}
