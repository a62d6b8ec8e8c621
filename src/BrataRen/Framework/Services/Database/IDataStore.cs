namespace BrataRen.Framework.Services.Database {
  /// <summary>
  /// A readable and writable store. Keys are strings or enum values, an enum key standing for its
  /// name. The one-argument getters answer 0, false or null for a missing key.
  /// </summary>
  public interface IDataStore : IWDataStore, IRDataStore, IProvider {
    int GetInt (object key);
    string GetString (object key);
    bool GetBool (object key);
  }
}
