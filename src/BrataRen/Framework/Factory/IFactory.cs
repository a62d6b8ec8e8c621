/*
 * Factory lifecycle contract: Init, optionally as a singleton factory, Destroy, and an initialized
 * query.
 */
namespace BrataRen.Framework.Factory {
  public interface IFactory {
    bool Init( bool i_singletonFactory = false );
    bool Destroy( );
    bool IsInitialized();
  }
}
