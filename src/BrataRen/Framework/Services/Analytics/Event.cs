/*
 * Holds one analytics event and renders it as a single text line: its type and name, then each
 * parameter as key=value.
 */
using System.Collections.Generic;

namespace BrataRen.Framework.Services.Analytics {
  /// <summary>
  /// One analytics event: its kind, its name and its parameters.
  /// </summary>
  public class Event {
    public readonly EventType type;
    public readonly string name;
    public readonly Dictionary<string, string> parameters;

    public Event (EventType type, string name, Dictionary<string, string> parameters) {
      this.type = type;
      this.name = name;
      // A null map becomes empty, so ToString and other readers can loop over parameters without a
      // null check.
      this.parameters = parameters ?? new Dictionary<string, string>();
    }

    public override string ToString () {
      string text = type + " " + name;
      foreach (var parameter in parameters) {
        text += " " + parameter.Key + "=" + parameter.Value;
      }
      return text;
    }
  }
}
