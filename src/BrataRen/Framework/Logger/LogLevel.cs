/*
 * Log severities declared in order from Verbose up to Fatal, plus a Custom level.
 */
using BrataRen.Framework.Factory;
using BrataRen.Framework.Logger.Plugin;

namespace BrataRen.Framework.Logger {
  public enum LogLevel {
    Verbose,
    Debug,
    Info,
    Warning,
    Critical,
    Fatal,
    Custom
  }
}
