/*
 * Settings provider, generic over a settings key type, that takes an IDataStore dependency.
 * SetSetting accepts an object value per key, and values are read back as an enum, int or bool.
 * Listeners subscribe and unsubscribe per key with a plain Action.
 */
using System;
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Logger;
using Logger = BrataRen.Framework.Logger.Logger;

namespace BrataRen.Framework.Services.Settings {
  public interface ISettings<TSettingsType>
    : IHasOPDependency<IDataStore>
    , IProvider
  {
    void AddSettingsListener (TSettingsType type, Action listener);
    void RemoveSettingsListener (TSettingsType type, Action listener);
    void SetSetting (TSettingsType type, object value);
    T GetSettingEnum <T> (TSettingsType type);
    int GetSettingInt (TSettingsType type);
    bool GetSettingBool (TSettingsType type);
  }
}
