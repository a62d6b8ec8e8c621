/*
 * A simpler ad provider contract without ad unit IDs: prepare, check and show rewarded video and
 * interstitials, and show, hide and position banners. Rewarded video reports back through an
 * Action callback.
 */
using UnityEngine;
using System;
using BrataRen.Framework.Services;

public interface IAdProvider : IProvider {
	void PrepareRewardedVideo();
	bool CanShowRewardedVideo();
	void ShowRewardedVideo( Action callback );
	void PrepareInterstitial();
	bool CanShowInterstitial();
	void ShowInterstitial();

	void ShowBanner();
	void HideBanner();

  bool IsBannerShown();
	void SetBannerPosition( BrataRen.Framework.Services.Advertising.BannerPosition bannerPosition );
}
