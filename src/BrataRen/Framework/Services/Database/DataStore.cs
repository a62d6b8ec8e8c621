/*
 * Splits a key-value store into a write contract and a read contract, both keyed by object.
 * Writers set typed values with an optional flush flag, remove keys, clear everything and persist.
 * Readers check for a key and fetch typed values, each getter taking a default argument; the read
 * indexer likewise takes a key and a default.
 */
using BrataRen.Framework.CoroutineController;

namespace BrataRen.Framework.Services.Database {
  public interface IWDataStore {
    object this [object key] { set; }
    void SetFloat (object key, float valueToSet, bool flush = false);
    void SetLong (object key, long valueToSet, bool flush = false);
    void SetInt (object key, int valueToSet, bool flush = false);
    void SetString (object key, string valueToSet, bool flush = false);
    void SetBool (object key, bool valueToSet, bool flush = false);
    void Remove (object key);
    void DeleteAll ();
    object[] GetKeys ();
    void PersistData ();
  }

  public interface IRDataStore {
    object this [object key, object defaultValue] { get; }
    bool HasKey (object key);
    float GetFloat (object key, float def);
    long GetLong (object key, long def);
    int GetInt (object key, int def);
    string GetString (object key, string def);
    bool GetBool (object key, bool def);
  }
}
