using System.Collections.Generic;

namespace BrataRen.Framework.Context {
  /// <summary>
  /// Process-wide registry of named contexts, each a map of keys to objects. GetData answers null
  /// for an unknown context or key.
  /// </summary>
  public class Context {
    static Context instance;

    readonly Dictionary<string, Dictionary<string, object>> contexts = new Dictionary<string, Dictionary<string, object>>();

    public static Context GetInstance () {
      if (instance == null) instance = new Context();
      return instance;
    }

    public object GetData (string contextName, string key) {
      Dictionary<string, object> data;
      object value;
      if (contexts.TryGetValue(contextName, out data) && data.TryGetValue(key, out value)) {
        return value;
      }
      return null;
    }

    /// <summary>
    /// Adds the entries to the named context, creating it if it does not exist yet; an entry with
    /// a key already present replaces the old value.
    /// </summary>
    internal void AddData (string contextName, Dictionary<string, object> entries) {
      Dictionary<string, object> data;
      if (!contexts.TryGetValue(contextName, out data)) {
        data = new Dictionary<string, object>();
        contexts.Add(contextName, data);
      }
      foreach (var entry in entries) {
        data[entry.Key] = entry.Value;
      }
    }
  }
}
