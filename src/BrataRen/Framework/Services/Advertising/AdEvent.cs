namespace BrataRen.Framework.Services.Advertising {
  /// <summary>
  /// What an ad network reports to the listeners of IAdvertising.
  /// </summary>
  public enum AdEvent {
    INTERSTITIAL_LOADED,
    INTERSTITIAL_DISMISSED,
    REWARDED_LOADED,
    REWARDED_REWARD_RECEIVED,
    REWARDED_CLOSED
  }
}
