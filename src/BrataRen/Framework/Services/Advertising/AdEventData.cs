using System.Collections.Generic;

namespace BrataRen.Framework.Services.Advertising {
  /// <summary>
  /// The unit an event is about, the network that raised it and any data of that network;
  /// networkData may be null.
  /// </summary>
  public class AdEventData {
    public AdUnitInfo adUnitInfo;
    public string networkName;
    public IEnumerable<KeyValuePair<string, object>> networkData;
  }
}
