/*
 * Carries an error message string and a separate error code string.
 */
namespace BrataRen.Framework.ConfigABTest {
  public struct ErrorResponse {
    public string error;
    public string errorCode;
  }
}
