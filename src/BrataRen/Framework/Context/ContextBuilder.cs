using System.Collections.Generic;

namespace BrataRen.Framework.Context {
  /// <summary>
  /// Collects entries for one context and commits them on EndContext. Beginning a context that
  /// already exists adds to it rather than replacing it.
  /// </summary>
  public class ContextBuilder {
    string contextName;
    readonly Dictionary<string, object> entries = new Dictionary<string, object>();

    public static ContextBuilder Create () {
      return new ContextBuilder();
    }

    public ContextBuilder BeginContext (string name) {
      contextName = name;
      entries.Clear();
      return this;
    }

    public ContextBuilder PutData (string key, object value) {
      entries[key] = value;
      return this;
    }

    /// <summary>
    /// No caller shows what the third argument selects; the value is stored the same way either
    /// way.
    /// </summary>
    public ContextBuilder PutData (string key, object value, bool flag) {
      return PutData(key, value);
    }

    public ContextBuilder EndContext () {
      Context.GetInstance().AddData(contextName, entries);
      entries.Clear();
      return this;
    }
  }
}
