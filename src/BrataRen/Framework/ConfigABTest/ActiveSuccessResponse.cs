/*
 * A plain struct carrying a single status string from a response.
 */
namespace BrataRen.Framework.ConfigABTest {
  public struct ActiveSuccessResponse {
    public string status;
  }
}
