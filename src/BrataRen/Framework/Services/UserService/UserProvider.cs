using System;
using BrataRen.Framework.Services.Database;

namespace BrataRen.Framework.Services.UserService {
  /// <summary>
  /// Keeps the user id in the data store, making a new one on the first launch. Before a store is
  /// attached there is no id, so GetUserID answers null.
  /// </summary>
  public class UserProvider : IUserService {
    const string USER_ID_KEY = "user_id";

    string userId;

    public void Awake () {
    }

    public void Start () {
    }

    public void Destroy () {
    }

    /// <summary>
    /// Attaching the same store again reads back the same id.
    /// </summary>
    public void RegisterProvider (IDataStore dataStore) {
      userId = dataStore.GetString(USER_ID_KEY);
      if (string.IsNullOrEmpty(userId)) {
        userId = Guid.NewGuid().ToString();
        dataStore.SetString(USER_ID_KEY, userId, true);
      }
    }

    public string GetUserID () {
      return userId;
    }

    /// <summary>
    /// The device's advertising id is not available here.
    /// </summary>
    public string GetIDFA () {
      return string.Empty;
    }
  }
}
