/*
 * Base provider lifecycle of Awake, Start and Destroy, plus a hook for injecting another provider.
 */
namespace BrataRen.Framework.Services {
  public interface IProvider {
    void Awake ();
    void Start ();
    void Destroy ();
  }

  public interface IHasOPDependency<TProviderType> {
    void RegisterProvider (TProviderType provider);
  }

  public delegate bool ConfigurationFunction ();
}
