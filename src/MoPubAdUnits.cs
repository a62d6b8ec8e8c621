/// <summary>
/// Ad unit name strings for rewarded video, interstitial and banner.
/// </summary>
public static class MoPubAdUnits
{
  public const string REWARDED_VID = "REWARDED_VID";
  public const string INTERSTITIAL = "INTERSTITIAL";
  public const string BANNER = "BANNER";
}
