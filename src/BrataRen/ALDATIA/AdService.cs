/*
 * Wraps the shared ad service from GameServices behind IAdProvider, using one interstitial
 * placement and one rewarded placement. Interstitials and banners are skipped for players who
 * cannot see ads or who bought something in-app, but rewarded videos have no such check. Start
 * registers handlers for the rewarded-loaded and reward-received events, and Destroy removes them,
 * so the two calls must be paired. A callback passed to ShowRewardedVideo is kept in a single
 * field and run once when the reward event arrives.
 */
using System;
using System.Collections.Generic;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Advertising;
using UnityEngine;

namespace BrataRen.ALDATIA
{	
	public class AdService : IAdProvider, IProvider
	{
		private Action showCallback;

		public void Awake()
		{

		}

		public void Start()
		{
			GameServices.GetAds().AddListener(AdEvent.REWARDED_LOADED, HandleOnVideoLoaded);		
			GameServices.GetAds().AddListener(AdEvent.REWARDED_REWARD_RECEIVED, HandleOnRewardedReceived);		
		}

		public void Destroy()
		{
			GameServices.GetAds().RemoveListener(AdEvent.REWARDED_LOADED, HandleOnVideoLoaded);
			GameServices.GetAds().RemoveListener(AdEvent.REWARDED_REWARD_RECEIVED, HandleOnRewardedReceived);		
		}

		/// <summary>
		/// True when ads are turned off for the player or the player has made an in-app purchase;
		/// either one is enough.
		/// </summary>
		bool IsAdFreeUser()
		{
			return !PlayerUtils.CanSeeAds() || PlayerUtils.DidIAP();
		}

		public bool CanShowInterstitial()
		{
			if(IsAdFreeUser())
				return false;

			return GameServices.GetAds().CanShowInterstitial("INTERSTITIAL");
		}

		public bool CanShowRewardedVideo()
		{
			return GameServices.GetAds().CanShowRewardedVideo("REWARDED_VID");
		}

		public void PrepareInterstitial()
		{
			if(!IsAdFreeUser())
			{
				// Asks for a load only when the placement is neither loaded nor loading, so
				// repeated calls do not stack duplicate requests.
				if(!GameServices.GetAds().IsInterstitialLoaded("INTERSTITIAL") && !GameServices.GetAds().IsInterstitialLoading("INTERSTITIAL"))
				{
					GameServices.GetAds().PrepareInterstitial("INTERSTITIAL");
				}
			}
		}

		public void PrepareRewardedVideo()
		{
			if(!GameServices.GetAds().IsRewardedVideoLoaded("REWARDED_VID") && !GameServices.GetAds().IsRewardedVideoLoading("REWARDED_VID"))
			{
				GameServices.GetAds().PrepareRewardedVideo("REWARDED_VID");
			}
		}
		
		public void ShowInterstitial()
		{
			if(!IsAdFreeUser())
			{
				// When no interstitial is ready, this call starts a load instead, so a later call
				// can show it.
				if(CanShowInterstitial())
					GameServices.GetAds().ShowInterstitial("INTERSTITIAL");
				else
					PrepareInterstitial();
			}
		}

		public void ShowRewardedVideo(Action callback = null)
		{			
			if(CanShowRewardedVideo())
			{
				// Only one callback is held: a second show before the reward event replaces the
				// first, and a null argument clears any pending one.
				showCallback = callback;
				GameServices.GetAds().ShowRewardedVideo("REWARDED_VID");

				UiUtils.UpdateRewardedStatus(GameServices.GetAdManager().CanShowRewardedVideo());
			}
			else
			{
				PrepareRewardedVideo();
			}
		}

		public void ShowBanner()
		{
			if(!IsAdFreeUser())
				GameServices.GetAds().ShowBanner();
		}

		public void HideBanner()
		{
			GameServices.GetAds().HideBanner();
		}

		public bool IsBannerShown()
		{
			return GameServices.GetAds().IsBannerShown();
		}

		public void SetBannerPosition(BannerPosition bannerPosition)
		{
			GameServices.GetAds().SetBannerPosition(bannerPosition);
		}

		void HandleOnVideoLoaded(AdEvent adEvent, AdEventData eventData)
		{
			UiUtils.UpdateRewardedStatus(GameServices.GetAdManager().CanShowRewardedVideo());
		}

		void HandleOnRewardedReceived(AdEvent adEvent, AdEventData eventData)
		{
			Debug.Log("Received event: " + adEvent + " event data: " + LogAdEventData(eventData));

			// The callback is cleared after it runs, so a later reward event that follows no new
			// show does not fire it again.
			if(showCallback != null)
			{
				showCallback();
				showCallback = null;
			}
		}

		private string LogAdEventData(AdEventData adEventData)
		{
			string log = adEventData.adUnitInfo + "; " + adEventData.networkName + "\n";

			if(adEventData.networkData != null)
			{
				foreach(KeyValuePair<string, object> item in adEventData.networkData)
				{
					log += (item.Key + ": " + item.Value);
				}
			}

			return log;
		}
	}
}
