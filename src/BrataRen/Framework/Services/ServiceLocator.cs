using System;
using System.Collections.Generic;
using BrataRen.Framework.SceneAttach;

namespace BrataRen.Framework.Services {
  /// <summary>
  /// Holds the providers by the type they were registered under. Boot makes Instance usable first,
  /// because the providers' Awake and Start look each other up through it, then calls every Awake
  /// and then every Start in registration order. Each provider's Destroy runs when the application
  /// quits.
  /// </summary>
  public class ServiceLocator {
    public static ServiceLocator Instance { get; private set; }

    readonly Dictionary<Type, IProvider> providers;

    ServiceLocator (Dictionary<Type, IProvider> providers) {
      this.providers = providers;
    }

    public static void Boot (Dictionary<Type, IProvider> providers) {
      ServiceLocator locator = new ServiceLocator(providers);
      Instance = locator;

      foreach (var provider in providers.Values) {
        provider.Awake();
      }
      foreach (var provider in providers.Values) {
        provider.Start();
      }

      SceneAttachment.AddQuitListener(locator.DestroyProviders);
    }

    /// <summary>
    /// Only the exact registered type is found; a provider is not looked up by its base types.
    /// </summary>
    public T GetService<T> () {
      IProvider provider;
      providers.TryGetValue(typeof(T), out provider);
      return (T) provider;
    }

    void DestroyProviders () {
      foreach (var provider in providers.Values) {
        provider.Destroy();
      }
    }
  }
}
