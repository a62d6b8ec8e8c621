/*
 * Two analytics environments: Sandbox and Production.
 */
namespace BrataRen.Framework.Services.Analytics {
  public enum Environment {
    Sandbox,
    Production
  }
}
