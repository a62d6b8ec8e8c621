/*
 * Enumerates ad formats, with UNKOWN as the zero default, and mobile versus tablet devices.
 */
namespace BrataRen.Framework.Services.Advertising {
  public enum AdType {
    UNKOWN,
    BANNER,
    INTERSTITIAL,
    REWARDED_VIDEO
  }
  public enum AdDeviceType {
    MOBILE,
    TABLET
  }
}
