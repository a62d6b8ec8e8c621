namespace BrataRen.Framework.Logger {
  /// <summary>
  /// Named only by the Logger aliases of the service interfaces; the game logs with
  /// UnityEngine.Debug, so no member is called.
  /// </summary>
  public class Logger {
  }
}
