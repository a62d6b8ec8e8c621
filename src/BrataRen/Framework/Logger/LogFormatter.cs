namespace BrataRen.Framework.Logger {
  /// <summary>
  /// One message on its way to the plugins, with its level; ToString gives the line to write.
  /// </summary>
  public class LogFormatter {
    public readonly LogLevel level;
    public readonly string message;

    public LogFormatter (LogLevel level, string message) {
      this.level = level;
      this.message = message;
    }

    public override string ToString () {
      return "[" + level + "] " + message;
    }
  }
}
