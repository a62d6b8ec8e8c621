namespace BrataRen.Framework.Services.Advertising {
  /// <summary>
  /// Maps a logical unit name, such as "INTERSTITIAL", to the network's unit id for one device
  /// type.
  /// </summary>
  public class AdUnitInfo {
    public readonly AdDeviceType deviceType;
    public readonly string unitName;
    public readonly string adUnitId;
    public readonly AdType adType;

    public AdUnitInfo (AdDeviceType deviceType, string unitName, string adUnitId, AdType adType) {
      this.deviceType = deviceType;
      this.unitName = unitName;
      this.adUnitId = adUnitId;
      this.adType = adType;
    }

    public override string ToString () {
      return unitName + " (" + adType + ", " + deviceType + "): " + adUnitId;
    }
  }
}
