/*
 * Advertising provider contract covering banners, interstitials and rewarded videos, plus typed
 * event listeners. Interstitial and rewarded calls are keyed by an ad unit string, and each format
 * pairs a Prepare call with loaded, loading and can-show queries ahead of a Show. It receives an
 * IAnalytics dependency through RegisterProvider, inherited from IHasOPDependency.
 */
using BrataRen.Framework.Services.Analytics;

namespace BrataRen.Framework.Services.Advertising {
  public interface IAdvertising
    : IHasOPDependency<IAnalytics>
    , IProvider {
    // Common Functions
    bool IsBannerShown ();
    void ShowBanner ();
    void HideBanner ();
    void SetBannerPosition (BannerPosition bannerPosition);

    // Interstitial Functions
    void ShowInterstitial (string adUnitId, bool reloadAfterDismiss = false);
    void PrepareInterstitial (string adUnitId);
    bool IsInterstitialLoaded (string adUnitId);
    bool IsInterstitialLoading (string adUnitId);
    bool CanShowInterstitial (string adUnitId);

    // Rewarded Video Functions
    void EnableRewardedVideo ();
    void PrepareRewardedVideo (string adUnitId);
    void ShowRewardedVideo (string adUnitId, bool reloadAfterDismiss = false);
    bool IsRewardedVideoLoaded (string unitType);
    bool IsRewardedVideoLoading (string unitType);
    bool CanShowRewardedVideo (string unitType);

    // Event listeners
    void ResetListeners ();
    void AddListener (AdEvent eventType, System.Action <AdEvent, AdEventData> callBack, bool singleFire = false);
    void RemoveListener (AdEvent eventType, System.Action <AdEvent, AdEventData> callBack);
  }
}
