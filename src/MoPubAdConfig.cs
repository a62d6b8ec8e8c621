/*
 * Lists the ad units for the advertising service. Each of the two device types gets one rewarded
 * video, one interstitial and one banner. Each entry pairs a short name with an ad unit ID string.
 * TestMode is a mutable static flag, false unless set.
 */
using System.Collections.Generic;
using BrataRen.Framework.Services.Advertising;

public static class MoPubAdConfig
{
    public static List<AdUnitInfo> IDs {
        // Each read builds a fresh six-entry list, so a caller that changes the returned list does
        // not affect later reads.
        get {
            return new List<AdUnitInfo>
            {
                new AdUnitInfo(
                    AdDeviceType.MOBILE,
                    "REWARDED_VID",
                    "YOUR_MOBILE_REWARDED_VIDEO_AD_UNIT_ID",
                    AdType.REWARDED_VIDEO
                ),
                new AdUnitInfo(
                    AdDeviceType.MOBILE,
                    "INTERSTITIAL",
                    "YOUR_MOBILE_INTERSTITIAL_AD_UNIT_ID",
                    AdType.INTERSTITIAL
                ),
                new AdUnitInfo(
                    AdDeviceType.MOBILE,
                    "BANNER",
                    "YOUR_MOBILE_BANNER_AD_UNIT_ID",
                    AdType.BANNER
                ),
                new AdUnitInfo(
                    AdDeviceType.TABLET,
                    "REWARDED_VID",
                    "YOUR_TABLET_REWARDED_VIDEO_AD_UNIT_ID",
                    AdType.REWARDED_VIDEO
                ),
                new AdUnitInfo(
                    AdDeviceType.TABLET,
                    "INTERSTITIAL",
                    "YOUR_TABLET_INTERSTITIAL_AD_UNIT_ID",
                    AdType.INTERSTITIAL
                ),
                new AdUnitInfo(
                    AdDeviceType.TABLET,
                    "BANNER",
                    "YOUR_TABLET_BANNER_AD_UNIT_ID",
                    AdType.BANNER
                )
            };
        }
    }

    public static bool TestMode = false;
}
