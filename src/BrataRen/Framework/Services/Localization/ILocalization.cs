/*
 * Localization provider, generic over a language type. It looks up strings by enum key, optionally
 * with a fallback string, and changes the active language, with an OnLanguageChange event.
 */
using System;
using BrataRen.Framework.Services.Database;

namespace BrataRen.Framework.Services.Localization {
  public interface ILocalization<TLanguageType> : IProvider {
    event EventHandler OnLanguageChange;
    
    TLanguageType activeLanguage { get; }
    TLanguageType[] availableLanguages { get; }
    
    string GetString (Enum key);
    string GetString (Enum key, string defaultString);
    void ChangeLanguage (TLanguageType language);
  }
}
