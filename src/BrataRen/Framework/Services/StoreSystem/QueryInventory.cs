using System;

namespace BrataRen.Framework.Services.StoreSystem {
  /// <summary>
  /// A queued request for the store's product details; Execute runs the query the store adapter
  /// gave it.
  /// </summary>
  public class QueryInventory : IStoreRequest {
    Action query;

    public QueryInventory (Action query) {
      this.query = query;
    }

    public void Execute () {
      query();
    }

    public void Destroy () {
      query = null;
    }
  }
}
