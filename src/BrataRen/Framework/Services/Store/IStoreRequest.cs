/*
 * A store request that can be executed and destroyed.
 */
namespace BrataRen.Framework.Services.Store {
  public interface IStoreRequest {
    void Destroy ();
    void Execute ();
  }
}
