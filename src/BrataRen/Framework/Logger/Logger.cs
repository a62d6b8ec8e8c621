using System.Collections.Generic;
using BrataRen.Framework.Logger.Plugin;

namespace BrataRen.Framework.Logger {
  /// <summary>
  /// Passes each message at or above its level to every plugin added to it.
  /// </summary>
  public class Logger {
    readonly List<IPlugin> plugins = new List<IPlugin>();

    public LogLevel level = LogLevel.Verbose;

    public void AddPlugin (IPlugin plugin) {
      plugins.Add(plugin);
    }

    public void Log (LogLevel messageLevel, string message) {
      if (messageLevel < level) {
        return;
      }
      LogFormatter formatter = new LogFormatter(messageLevel, message);
      foreach (var plugin in plugins) {
        plugin.Write(formatter);
      }
    }
  }
}
