// Stand-in for the MoPub ad network: every configured ad is loaded from the start, and showing one logs it and completes as a watched ad would.
using System;
using System.Collections.Generic;
using BrataRen.Framework.Services.Analytics;
using UnityEngine;

namespace BrataRen.Framework.Services.Advertising {
  /// <summary>
  /// Units are named as in MoPubAdConfig. An interstitial closes at once after it is shown; a
  /// rewarded video raises REWARDED_REWARD_RECEIVED and then REWARDED_CLOSED. The banner's shown
  /// state and position are recorded.
  /// </summary>
  public class MoPubAdapter : IAdvertising {
    const string NETWORK_NAME = "MoPub";

    struct Listener {
      public Action<AdEvent, AdEventData> callBack;
      public bool singleFire;
    }

    readonly List<AdUnitInfo> adUnits;
    readonly string bannerUnit;
    readonly List<string> interstitialUnits;
    readonly List<string> rewardedUnits;
    readonly bool testMode;
    readonly Dictionary<AdEvent, List<Listener>> listeners = new Dictionary<AdEvent, List<Listener>>();

    bool bannerShown;
    MoPubAdPosition bannerPosition;

    /// <summary>
    /// Units left null are all the configured units of that ad type. The stand-in loads every
    /// ad from the start whatever autoLoad says.
    /// </summary>
    public MoPubAdapter (List<AdUnitInfo> adUnits, string bannerUnit, bool autoLoad, string[] interstitialUnits, string[] rewardedUnits, bool testMode) {
      this.adUnits = adUnits;
      this.bannerUnit = bannerUnit;
      this.interstitialUnits = interstitialUnits != null ? new List<string>(interstitialUnits) : UnitsOfType(AdType.INTERSTITIAL);
      this.rewardedUnits = rewardedUnits != null ? new List<string>(rewardedUnits) : UnitsOfType(AdType.REWARDED_VIDEO);
      this.testMode = testMode;
    }

    List<string> UnitsOfType (AdType adType) {
      var names = new List<string>();
      foreach (var unit in adUnits) {
        if (unit.adType == adType && !names.Contains(unit.unitName)) names.Add(unit.unitName);
      }
      return names;
    }

    AdUnitInfo Unit (string unitName) {
      return adUnits.Find(unit => unit.unitName == unitName && unit.deviceType == AdDeviceType.MOBILE);
    }

    void Log (string message) {
      Debug.Log("[Ads] " + message + (testMode ? " (test mode)" : ""));
    }

    void Raise (AdEvent adEvent, string unitName) {
      List<Listener> eventListeners;
      if (!listeners.TryGetValue(adEvent, out eventListeners)) {
        return;
      }
      var data = new AdEventData { adUnitInfo = Unit(unitName), networkName = NETWORK_NAME };
      foreach (var listener in eventListeners.ToArray()) {
        if (listener.singleFire) eventListeners.Remove(listener);
        listener.callBack(adEvent, data);
      }
    }

    public void Awake () {
    }

    public void Start () {
    }

    public void Destroy () {
    }

    public void RegisterProvider (IAnalytics provider) {
    }

    public bool IsBannerShown () {
      return bannerShown;
    }

    public void ShowBanner () {
      bannerShown = true;
      Log("banner " + bannerUnit + " shown at " + bannerPosition);
    }

    public void HideBanner () {
      bannerShown = false;
      Log("banner " + bannerUnit + " hidden");
    }

    public void SetBannerPosition (BannerPosition position) {
      bannerPosition = (MoPubAdPosition) position;
    }

    public void ShowInterstitial (string adUnitId, bool reloadAfterDismiss = false) {
      if (!IsInterstitialLoaded(adUnitId)) {
        return;
      }
      Log("interstitial " + Unit(adUnitId) + " shown and closed");
      Raise(AdEvent.INTERSTITIAL_DISMISSED, adUnitId);
    }

    public void PrepareInterstitial (string adUnitId) {
      if (IsInterstitialLoaded(adUnitId)) {
        Raise(AdEvent.INTERSTITIAL_LOADED, adUnitId);
      }
    }

    public bool IsInterstitialLoaded (string adUnitId) {
      return interstitialUnits.Contains(adUnitId);
    }

    public bool IsInterstitialLoading (string adUnitId) {
      return false;
    }

    public bool CanShowInterstitial (string adUnitId) {
      return IsInterstitialLoaded(adUnitId);
    }

    /// <summary>
    /// Rewarded videos are always on here.
    /// </summary>
    public void EnableRewardedVideo () {
    }

    public void PrepareRewardedVideo (string adUnitId) {
      if (IsRewardedVideoLoaded(adUnitId)) {
        Raise(AdEvent.REWARDED_LOADED, adUnitId);
      }
    }

    public void ShowRewardedVideo (string adUnitId, bool reloadAfterDismiss = false) {
      if (!IsRewardedVideoLoaded(adUnitId)) {
        return;
      }
      Log("rewarded video " + Unit(adUnitId) + " watched to the end");
      Raise(AdEvent.REWARDED_REWARD_RECEIVED, adUnitId);
      Raise(AdEvent.REWARDED_CLOSED, adUnitId);
    }

    public bool IsRewardedVideoLoaded (string unitType) {
      return rewardedUnits.Contains(unitType);
    }

    public bool IsRewardedVideoLoading (string unitType) {
      return false;
    }

    public bool CanShowRewardedVideo (string unitType) {
      return IsRewardedVideoLoaded(unitType);
    }

    public void ResetListeners () {
      listeners.Clear();
    }

    public void AddListener (AdEvent eventType, Action<AdEvent, AdEventData> callBack, bool singleFire = false) {
      List<Listener> eventListeners;
      if (!listeners.TryGetValue(eventType, out eventListeners)) {
        eventListeners = new List<Listener>();
        listeners.Add(eventType, eventListeners);
      }
      eventListeners.Add(new Listener { callBack = callBack, singleFire = singleFire });
    }

    public void RemoveListener (AdEvent eventType, Action<AdEvent, AdEventData> callBack) {
      List<Listener> eventListeners;
      if (listeners.TryGetValue(eventType, out eventListeners)) {
        eventListeners.RemoveAll(listener => listener.callBack == callBack);
      }
    }
  }
}
