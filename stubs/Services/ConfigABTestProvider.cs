// Stand-in for the A/B-test server: it answers on a later frame that no test is running for this user.
using System;
using System.Collections;
using System.Collections.Generic;
using BrataRen.Framework.SceneAttach;
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Services.UserService;
using UnityEngine;

namespace BrataRen.Framework.ConfigABTest {
  /// <summary>
  /// Making one starts the request. The answer comes through onSuccess, never during the
  /// constructor, with ConfigABTestUtil saying that no test runs and there is no config data.
  /// </summary>
  public class ConfigABTestProvider {
    public ConfigABTestProvider (ConfigABTestConfig config, IUserService userService, IDataStore dataStore, Action onSuccess, Action<Exception> onFail, Action<float> onProgress) {
      SceneAttachment.AttachCoroutine(Answer(config, userService.GetUserID(), onSuccess, onProgress));
    }

    IEnumerator Answer (ConfigABTestConfig config, string userId, Action onSuccess, Action<float> onProgress) {
      yield return null;
      Debug.Log("[ABTest] " + config.requestType + " for user " + userId + " of " + config.appId + ": no test running");
      ConfigABTestUtil.SetResult(false, new Dictionary<string, object>(), null, null);
      onProgress(1f);
      onSuccess();
    }
  }
}
