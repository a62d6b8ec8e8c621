using System;

namespace BrataRen.Framework.Services.StoreSystem {
  /// <summary>
  /// A queued purchase; Execute runs the purchase the store adapter gave it.
  /// </summary>
  public class Purchase : IStoreRequest {
    Action purchase;

    public Purchase (Action purchase) {
      this.purchase = purchase;
    }

    public void Execute () {
      purchase();
    }

    public void Destroy () {
      purchase = null;
    }
  }
}
