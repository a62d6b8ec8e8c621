using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.Framework.SceneAttach {
  /// <summary>
  /// Gives code that is no MonoBehaviour (static utilities, providers, Entitas systems) a hidden
  /// host object that survives scene changes: it runs their coroutines and tells them when the
  /// application is paused, resumed or quit. The host is made on first use, and again if it has
  /// been destroyed.
  /// </summary>
  public static class SceneAttachment {
    static SceneAttachmentHost host;

    static SceneAttachmentHost Host {
      get {
        if (host == null) {
          GameObject go = new GameObject("SceneAttachment");
          UnityEngine.Object.DontDestroyOnLoad(go);
          host = go.AddComponent<SceneAttachmentHost>();
        }
        return host;
      }
    }

    public static Coroutine AttachCoroutine (IEnumerator routine) {
      return Host.StartCoroutine(routine);
    }

    public static void KillCoroutine (Coroutine coroutine) {
      Host.StopCoroutine(coroutine);
    }

    public static void AddPauseListener (Action<bool> listener) {
      Host.pauseListeners.Add(listener);
    }

    public static void RemovePauseListener (Action<bool> listener) {
      Host.pauseListeners.Remove(listener);
    }

    public static void AddQuitListener (Action listener) {
      Host.quitListeners.Add(listener);
    }
  }

  /// <summary>
  /// The listeners live on the host, so a new host starts with none.
  /// </summary>
  public class SceneAttachmentHost : MonoBehaviour {
    internal readonly List<Action<bool>> pauseListeners = new List<Action<bool>>();
    internal readonly List<Action> quitListeners = new List<Action>();

    void OnApplicationPause (bool paused) {
      foreach (var listener in pauseListeners.ToArray()) {
        listener(paused);
      }
    }

    void OnApplicationQuit () {
      foreach (var listener in quitListeners.ToArray()) {
        listener();
      }
    }
  }
}
