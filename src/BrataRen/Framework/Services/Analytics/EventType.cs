/*
 * Kinds of analytics event: install, login, generic event, revenue and server revenue.
 */
namespace BrataRen.Framework.Services.Analytics {
  public enum EventType {
    INSTALL,
    LOGIN,
    EVENT,
    REVENUE,
    SERVER_REVENUE
  }
}
