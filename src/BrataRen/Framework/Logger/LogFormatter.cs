namespace BrataRen.Framework.Logger {
  /// <summary>
  /// The message IPlugin.Write receives; no plugin exists, so no member is called.
  /// </summary>
  public class LogFormatter {
  }
}
