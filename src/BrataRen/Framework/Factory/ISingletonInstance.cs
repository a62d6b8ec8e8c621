/*
 * Exposes a string key identifying a singleton instance.
 */
namespace BrataRen.Framework.Factory {
  public interface ISingletonInstance {
    string GetSingletonKey();
  }
}
