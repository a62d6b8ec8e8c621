using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace BrataRen.Framework.Services.Database {
  /// <summary>
  /// A data store over PlayerPrefs. Bools are kept as 1 or 0 and longs as text, since PlayerPrefs
  /// has neither. Writes reach the disk when a setter is asked to flush, on PersistData, or when
  /// autoFlush is on. Every key is stored behind keyPrefix.
  /// </summary>
  public class PlayerPrefsDB : IDataStore {
    readonly bool autoFlush;
    readonly string keyPrefix;
    /// <summary>
    /// PlayerPrefs cannot list its keys, so GetKeys answers the keys this store has written or
    /// found since it was made.
    /// </summary>
    readonly HashSet<string> knownKeys = new HashSet<string>();

    public PlayerPrefsDB (bool autoFlush, string keyPrefix) {
      this.autoFlush = autoFlush;
      this.keyPrefix = keyPrefix ?? string.Empty;
    }

    public void Awake () {
    }

    public void Start () {
    }

    public void Destroy () {
    }

    string Key (object key) {
      return keyPrefix + key.ToString();
    }

    void Written (string key, bool flush) {
      knownKeys.Add(key);
      if (flush || autoFlush) {
        PersistData();
      }
    }

    public object this [object key] {
      set {
        if (value is int) SetInt(key, (int) value);
        else if (value is long) SetLong(key, (long) value);
        else if (value is float) SetFloat(key, (float) value);
        else if (value is bool) SetBool(key, (bool) value);
        else SetString(key, value == null ? null : value.ToString());
      }
    }

    /// <summary>
    /// The type of defaultValue selects how the stored value is read.
    /// </summary>
    public object this [object key, object defaultValue] {
      get {
        if (defaultValue is int) return GetInt(key, (int) defaultValue);
        if (defaultValue is long) return GetLong(key, (long) defaultValue);
        if (defaultValue is float) return GetFloat(key, (float) defaultValue);
        if (defaultValue is bool) return GetBool(key, (bool) defaultValue);
        return GetString(key, defaultValue == null ? null : defaultValue.ToString());
      }
    }

    public bool HasKey (object key) {
      string k = Key(key);
      if (!PlayerPrefs.HasKey(k)) return false;
      knownKeys.Add(k);
      return true;
    }

    public void SetFloat (object key, float valueToSet, bool flush = false) {
      PlayerPrefs.SetFloat(Key(key), valueToSet);
      Written(Key(key), flush);
    }

    public void SetLong (object key, long valueToSet, bool flush = false) {
      PlayerPrefs.SetString(Key(key), valueToSet.ToString(CultureInfo.InvariantCulture));
      Written(Key(key), flush);
    }

    public void SetInt (object key, int valueToSet, bool flush = false) {
      PlayerPrefs.SetInt(Key(key), valueToSet);
      Written(Key(key), flush);
    }

    public void SetString (object key, string valueToSet, bool flush = false) {
      PlayerPrefs.SetString(Key(key), valueToSet);
      Written(Key(key), flush);
    }

    public void SetBool (object key, bool valueToSet, bool flush = false) {
      PlayerPrefs.SetInt(Key(key), valueToSet ? 1 : 0);
      Written(Key(key), flush);
    }

    public float GetFloat (object key, float def) {
      return PlayerPrefs.GetFloat(Key(key), def);
    }

    public long GetLong (object key, long def) {
      long value;
      return long.TryParse(PlayerPrefs.GetString(Key(key), null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : def;
    }

    public int GetInt (object key, int def) {
      return PlayerPrefs.GetInt(Key(key), def);
    }

    public int GetInt (object key) {
      return GetInt(key, 0);
    }

    public string GetString (object key, string def) {
      return PlayerPrefs.GetString(Key(key), def);
    }

    public string GetString (object key) {
      return GetString(key, null);
    }

    public bool GetBool (object key, bool def) {
      return PlayerPrefs.GetInt(Key(key), def ? 1 : 0) != 0;
    }

    public bool GetBool (object key) {
      return GetBool(key, false);
    }

    public void Remove (object key) {
      PlayerPrefs.DeleteKey(Key(key));
      knownKeys.Remove(Key(key));
    }

    /// <summary>
    /// Clears the whole of PlayerPrefs, prefixed or not.
    /// </summary>
    public void DeleteAll () {
      PlayerPrefs.DeleteAll();
      knownKeys.Clear();
    }

    public object[] GetKeys () {
      var keys = new List<object>();
      foreach (var k in knownKeys) {
        keys.Add(k.Substring(keyPrefix.Length));
      }
      return keys.ToArray();
    }

    public void PersistData () {
      PlayerPrefs.Save();
    }
  }
}
