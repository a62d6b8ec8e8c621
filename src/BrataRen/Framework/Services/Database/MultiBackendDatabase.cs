/*
 * The order of the stores given to the constructor sets read priority. The lifecycle calls,
 * PersistData, Remove and DeleteAll pass through to each store in that order. Every typed getter
 * first uses Holder to find the first store that has the key, then asks that store with the
 * caller's default. A store that lacks the key therefore never answers with its own default in
 * place of a later store's real value.
 */
using System.Collections.Generic;

namespace BrataRen.Framework.Services.Database {
  /// <summary>
  /// Fronts one or more stores: every write goes to all of them, and a read is answered by the
  /// first store that has the key, else by the default.
  /// </summary>
  public class MultiBackendDatabase : IDataStore {
    /// <summary>
    /// Kept as given; an empty array makes every read return its default and every write do
    /// nothing.
    /// </summary>
    readonly IDataStore[] backends;

    public MultiBackendDatabase (params IDataStore[] backends) {
      this.backends = backends;
    }

    public void Awake () {
      foreach (var backend in backends) backend.Awake();
    }

    public void Start () {
      foreach (var backend in backends) backend.Start();
    }

    public void Destroy () {
      foreach (var backend in backends) backend.Destroy();
    }

    /// <summary>
    /// Answers the first store, in constructor order, whose HasKey is true, or null when none has
    /// it. With stores A and B where only B holds "gold", reads of "gold" come from B.
    /// </summary>
    IDataStore Holder (object key) {
      foreach (var backend in backends) {
        if (backend.HasKey(key)) return backend;
      }
      return null;
    }

    /// <summary>
    /// Write-only: this indexer has no getter, so reads go through the two-argument indexer with a
    /// default.
    /// </summary>
    public object this [object key] {
      set {
        foreach (var backend in backends) backend[key] = value;
      }
    }

    public object this [object key, object defaultValue] {
      get {
        IDataStore holder = Holder(key);
        // The default is passed on too, because a store may use its type to decide how to read the
        // value.
        return holder == null ? defaultValue : holder[key, defaultValue];
      }
    }

    public bool HasKey (object key) {
      // A key counts as present if any one store has it.
      return Holder(key) != null;
    }

    public void SetFloat (object key, float valueToSet, bool flush = false) {
      // Each store gets the same flush flag, so a flushing write is persisted by all of them.
      foreach (var backend in backends) backend.SetFloat(key, valueToSet, flush);
    }

    public void SetLong (object key, long valueToSet, bool flush = false) {
      foreach (var backend in backends) backend.SetLong(key, valueToSet, flush);
    }

    public void SetInt (object key, int valueToSet, bool flush = false) {
      foreach (var backend in backends) backend.SetInt(key, valueToSet, flush);
    }

    public void SetString (object key, string valueToSet, bool flush = false) {
      foreach (var backend in backends) backend.SetString(key, valueToSet, flush);
    }

    public void SetBool (object key, bool valueToSet, bool flush = false) {
      foreach (var backend in backends) backend.SetBool(key, valueToSet, flush);
    }

    public float GetFloat (object key, float def) {
      IDataStore holder = Holder(key);
      return holder == null ? def : holder.GetFloat(key, def);
    }

    public long GetLong (object key, long def) {
      IDataStore holder = Holder(key);
      return holder == null ? def : holder.GetLong(key, def);
    }

    public int GetInt (object key, int def) {
      IDataStore holder = Holder(key);
      return holder == null ? def : holder.GetInt(key, def);
    }

    public int GetInt (object key) {
      return GetInt(key, 0);
    }

    public string GetString (object key, string def) {
      IDataStore holder = Holder(key);
      return holder == null ? def : holder.GetString(key, def);
    }

    public string GetString (object key) {
      return GetString(key, null);
    }

    public bool GetBool (object key, bool def) {
      IDataStore holder = Holder(key);
      return holder == null ? def : holder.GetBool(key, def);
    }

    public bool GetBool (object key) {
      return GetBool(key, false);
    }

    /// <summary>
    /// Removing from every store keeps a later store from answering the key afterwards.
    /// </summary>
    public void Remove (object key) {
      foreach (var backend in backends) backend.Remove(key);
    }

    public void DeleteAll () {
      foreach (var backend in backends) backend.DeleteAll();
    }

    /// <summary>
    /// Merges the stores' key lists, keeping the first occurrence of each. Keys are compared by
    /// Equals, so an enum key and a string holding its name stay as two entries.
    /// </summary>
    public object[] GetKeys () {
      var keys = new List<object>();
      foreach (var backend in backends) {
        foreach (var key in backend.GetKeys()) {
          if (!keys.Contains(key)) keys.Add(key);
        }
      }
      return keys.ToArray();
    }

    public void PersistData () {
      foreach (var backend in backends) backend.PersistData();
    }
  }
}
