/*
 * Analytics run modes: DEBUG and PROD.
 */
namespace BrataRen.Framework.Services.Analytics {
  public enum Mode {
    DEBUG,
    PROD
  }
}
