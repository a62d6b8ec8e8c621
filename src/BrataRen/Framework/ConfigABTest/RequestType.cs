/*
 * Enumerates four modes selecting config, A/B test or combined requests.
 */
namespace BrataRen.Framework.ConfigABTest {
  public enum RequestType {
    CONFIG_ONLY,
    ABTEST_ONLY,
    CONFIG_ABTEST,
    ABTEST_MULTIPLECONFIG
  }
}
