/*
 * Abstracts starting a Unity coroutine from an IEnumerator and stopping it by its handle.
 */
using System.Collections;
using UnityEngine;

namespace BrataRen.Framework.CoroutineController {
  public interface ICoroutineController {
    Coroutine Start(IEnumerator enumerator);
    void Stop(Coroutine coroutine);
  }
}
